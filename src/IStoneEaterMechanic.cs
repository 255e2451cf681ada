/// <summary>
/// Mechanic with a settable flag that says whether the next task needs to be shown.
/// </summary>
public interface IStoneEaterMechanic
{
    bool NeedToShowNextTask { get; set; }
}
