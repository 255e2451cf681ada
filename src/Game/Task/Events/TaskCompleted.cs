/*
 * An empty event type that carries no data, only its type.
 */
namespace Game.Task.Events
{
    public class TaskCompleted
    {
    }
}
