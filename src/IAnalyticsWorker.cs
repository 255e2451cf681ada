/// <summary>
/// One destination for analytics objects; AnalyticsController hands each event to every worker.
/// </summary>
public interface IAnalyticsWorker
{
    void SendObject(IAnalyticsObject @object);
}
