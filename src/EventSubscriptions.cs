/*
 * Keeps event-handler bindings in a Zenject container. Add binds each closed IEventHandler<>
 * interface of T to T as transient, and Remove unbinds those interfaces. GetSubscriptions resolves
 * every handler for a message type, creating new instances under transient binding. The container
 * is static and set by the constructor, so Add and Remove need an instance built first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Zenject;

public class EventSubscriptions : ISubscriptionService
{
	static DiContainer Container;

	public EventSubscriptions (DiContainer container)
	{
		Container = container;
	}

	public static void Add<T>()
	{
		Type eventHandlerType = typeof(T);

		eventHandlerType.GetInterfaces()
			.Where(x => x.IsGenericType)
			.Where(x => x.GetGenericTypeDefinition() == typeof(IEventHandler<>))
			.ToList()
			.ForEach(c => Container.Bind(c).ToTransient(eventHandlerType));
	}

	public static void Remove<T>()
	{
		Type concreteType = typeof(T);
		Type[] types = concreteType.GetInterfaces();

		foreach (Type type in types) 
		{
			if (type.IsGenericType && 
				type.GetGenericTypeDefinition () == typeof(IEventHandler<>)) 
			{
				UnbindHandler(type, concreteType);
			}
		}
	}

	public IEnumerable<IEventHandler<T>> GetSubscriptions<T>()
	{
		List<IEventHandler<T>> subscriptions = Container.ResolveAll<IEventHandler<T>>();

		return subscriptions;
	}

	static void UnbindHandler(Type type, Type concreteType)
	{
		// Unbind<T> needs a compile-time type, so reflection closes it over each interface found
		// at runtime.
		MethodInfo methodInfo = typeof (EventSubscriptions).GetMethod ("Unbind",BindingFlags.Static | BindingFlags.NonPublic);
		methodInfo = methodInfo.MakeGenericMethod (type);
		methodInfo.Invoke (null, new object[] { concreteType });
	}

	static void Unbind<T>(Type concreteType)
	{
		Container.Unbind<T> (null, concreteType);
	}
}
