/*
 * Signal and trigger fired as each AnimatedTaskItem begins its flight.
 */
using Zenject.Commands;

namespace Game.Task.Signals
{
    public class AnimatedTaskItemStartedSignal : Signal
    {
        public class Trigger : TriggerBase
        {
        }
    }
}
