/*
 * Turns the field parent's movement delta into a Vector3 with zero z. It passes the same offset to
 * the task controller's FixParentPosition and then to the tutorial controller's FixParentPosition.
 */
using Events.GameEvents;
using UnityEngine;

namespace EventHandlers.GameEventHandlers
{
    public class FieldParentMovesHandler : IEventHandler<FieldParentMoved>
    {
        private readonly ITaskController _taskController;
        private readonly ITutorialsController _tutorialsController;

        public FieldParentMovesHandler(ITaskController taskController, ITutorialsController tutorialsController)
        {
            _taskController = taskController;
            _tutorialsController = tutorialsController;
        }

        public void Handle(FieldParentMoved eventMessage)
        {
            Vector3 vector3 = new Vector3(eventMessage.Dx, eventMessage.Dy, 0);
            _taskController.FixParentPosition(vector3);
            _tutorialsController.FixParentPosition(vector3);
        }
    }
}
