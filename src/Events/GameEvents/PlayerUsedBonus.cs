/*
 * Empty message; the tutorial handler only finishes the current step.
 */
namespace Events.GameEvents
{
    public class PlayerUsedBonus
    {
        
    }
}
