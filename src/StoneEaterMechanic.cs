/*
 * Shows the stone eater's next target once per request. Other code sets NeedToShowNextTask, and
 * Execute clears it after calling ShowNextTarget, so later turns do nothing until the flag is set
 * again.
 */
using System.Collections;

public class StoneEaterMechanic : BaseMechanic, IStoneEaterMechanic
{
    private readonly StoneEaterController _stoneEaterController;

    public StoneEaterMechanic(StoneEaterController stoneEaterController)
    {
        _stoneEaterController = stoneEaterController;
    }

    public override MechanicType MechanicType => MechanicType.StoneEater;
    public bool NeedToShowNextTask { get; set; }

    public override void Initialize()
    {
        base.Initialize();
    }

    public override void Dispose()
    {
        base.Dispose();
    }

    public override IEnumerator Execute()
    {
        if (NeedToShowNextTask == false)
        {
            WasCompleted = true;
            yield break;
        }

        _stoneEaterController.ShowNextTarget();

        NeedToShowNextTask = false;
        WasCompleted = true;
    }
}
