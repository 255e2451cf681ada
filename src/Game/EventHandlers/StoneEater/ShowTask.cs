/*
 * When the stone eater reports that it has revealed a task, this finds the current target with the
 * same key and switches off its unknown mode.
 */
using System.Linq;
using Game.Events.StoneEater;

namespace Game.EventHandlers.StoneEater
{
    public class ShowTask: IEventHandler<StoneEaterShowedTask>
    {
        private readonly ITaskController _taskController;

        public ShowTask(ITaskController taskController)
        {
            _taskController = taskController;
        }
        
        public void Handle(StoneEaterShowedTask eventMessage)
        {
            // First throws if no current target has a matching key.
            _taskController.CurrentTargets.First(t => t.Key == eventMessage.Key).IsUnknownMode = false;
        }
    }
}
