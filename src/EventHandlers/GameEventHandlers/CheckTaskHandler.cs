/*
 * Handles CheckTask by scoring the item when asked, then checking task progress for it. Points are
 * added first and only when IsCheckScore is set, while the task check always runs.
 */
using Events.GameEvents;

namespace EventHandlers.GameEventHandlers
{
    public class CheckTaskHandler: IEventHandler<CheckTask>
    {
        private readonly ITaskController _taskController;
        private readonly IScoreController _scoreController;

        public CheckTaskHandler(ITaskController taskController, IScoreController scoreController)
        {
            _taskController = taskController;
            _scoreController = scoreController;
        }

        public void Handle(CheckTask eventMessage)
        {
            if (eventMessage.IsCheckScore)
            {
                _scoreController.AddPointsForItem(eventMessage.Item);
            }
            _taskController.CheckTasksForItem(eventMessage.Item);
        }
    }
}
