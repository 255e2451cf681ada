/// <summary>
/// Handles one kind of event; EventSubscriptions binds each handler class once per event type it
/// handles, and EventPublisher calls Handle on every bound handler.
/// </summary>
public interface IEventHandler<T>
{
    void Handle(T eventMessage);
}
