/*
 * Holds a SpinnerGroupData read-only after construction.
 */
using Events.GameEvents;
using Zenject;

public class SpinnerGroup
{
    public SpinnerGroup(SpinnerGroupData spinnerGroupData)
    {
        SpinnerGroupData = spinnerGroupData;
    }

    public SpinnerGroupData SpinnerGroupData { get; private set; }
}
