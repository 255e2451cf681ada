/*
 * On each completed task, plays the stone eater's happy animation. It then either advances the
 * stone eater to the next target, when every target is complete, or sets a flag so the mechanic
 * shows the next task later.
 */
using Game.Task.Events;

namespace Game.EventHandlers.StoneEater
{
    public class ShowTaskOrWinAnimation : IEventHandler<TaskCompleted>
    {
        private readonly IStoneEaterMechanic _stoneEaterMechanic;
        private readonly ITaskController _taskController;
        private readonly StoneEaterController _stoneEaterController;

        public ShowTaskOrWinAnimation(IStoneEaterMechanic stoneEaterMechanic, ITaskController taskController, StoneEaterController stoneEaterController)
        {
            _stoneEaterMechanic = stoneEaterMechanic;
            _taskController = taskController;
            _stoneEaterController = stoneEaterController;
        }
        
        public void Handle(TaskCompleted eventMessage)
        {
            _stoneEaterController.ShowHappy();
            // Only the branch where all targets are complete calls ShowNextTarget. The other
            // branch leaves the work to the mechanic through NeedToShowNextTask.
            if (_taskController.IsAllTargetsCompleted())
            {
                _stoneEaterController.ShowNextTarget();    
            }
            else
            {
                _stoneEaterMechanic.NeedToShowNextTask = true; 
            }
        }
    }
}
