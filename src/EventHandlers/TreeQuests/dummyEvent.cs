/*
 * Empty event type accepted by both tree quest handlers with empty handlers.
 */
namespace EventHandlers.TreeQuests
{
    public class dummyEvent
    {

    }
}
