/*
 * Lookup that returns the IEventHandler<T> handlers held for event type T.
 */
using Events;
using System.Collections.Generic;

public interface ISubscriptionService
{
    IEnumerable<IEventHandler<T>> GetSubscriptions<T>();
}
