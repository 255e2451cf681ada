/// <summary>
/// Declares two calls: setting up blizzards and resetting a damage toggle.
/// </summary>
public interface IBlizzardMechanic
{
    void InitializeBlizzards();
    void ResetDamageToggle();
}
