/// <summary>
/// Marks the event publisher binding; publishing itself goes through the static EventPublisher.Publish.
/// </summary>
public interface IEventPublisher
{
}
