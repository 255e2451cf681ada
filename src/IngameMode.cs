/// <summary>
/// Three modes: AutoEnabled 0, AutoDisabled 1 and ForcedDisabled 2; an unset value reads as
/// AutoEnabled.
/// </summary>
public enum IngameMode
{
    AutoEnabled,
    AutoDisabled,
    ForcedDisabled
}
