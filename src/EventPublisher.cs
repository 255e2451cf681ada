/*
 * The static Publish hands a message to each handler that the subscription service resolves for
 * its type, one after another. Publish relies on the static instance, which is the last publisher
 * constructed.
 */
using System.Collections.Generic;
using System.Linq;
using Zenject;

public partial class EventPublisher : IEventPublisher, IInitializable
{
	static EventPublisher instance;

	ISubscriptionService subscriptionService;

	public EventPublisher (ISubscriptionService subscriptionService)
	{
		instance = this;

		this.subscriptionService = subscriptionService;
	}

	public void Initialize()
	{
	}

	public static void Publish<T>(T eventMessage)
	{
		IEnumerable<IEventHandler<T>> handlers = instance.subscriptionService.GetSubscriptions<T>();

		// Handlers are collected into a list before any are called.
		handlers.ToList()
			.ForEach(x => PublishToEventHandler(x, eventMessage));
	}

	static void PublishToEventHandler<T>(IEventHandler<T> handler, T eventMessage)
	{
		handler.Handle(eventMessage);
	}
}
