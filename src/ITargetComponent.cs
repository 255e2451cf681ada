/// <summary>
/// Component with a settable IsBlocked flag and an Initialize step.
/// </summary>
public interface ITargetComponent
{
    bool IsBlocked { get; set; }
    void Initialize();
}
