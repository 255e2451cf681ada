// Stands in for Zenject.Commands: Signal (an event) and TriggerBase (fires the signal it belongs to).
using System;

namespace Zenject.Commands
{
    /// <summary>A signal; bound as a singleton with DiContainer.BindSignal&lt;T&gt;().</summary>
    public abstract class Signal
    {
        public event Action Event;

        internal void FireEvent()
        {
            Action handler = Event;
            if (handler != null)
            {
                handler();
            }
        }
    }

    /// <summary>
    /// Fires its signal: the type argument of TriggerBase&lt;TSignal&gt;, otherwise the Signal class
    /// the trigger is nested in (class S : Signal { public class Trigger : TriggerBase {} }).
    /// </summary>
    public abstract class TriggerBase
    {
        private Signal _signal;

        [PostInject]
        private void ZenjectBindSignal(DiContainer container)
        {
            _signal = (Signal)container.Resolve(SignalTypeOf(GetType()));
        }

        public void Fire()
        {
            if (_signal == null)
            {
                throw new InvalidOperationException(GetType() + " was not created by a container, so it has no signal.");
            }
            _signal.FireEvent();
        }

        internal static Type SignalTypeOf(Type triggerType)
        {
            for (Type t = triggerType; t != null; t = t.BaseType)
            {
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(TriggerBase<>))
                {
                    return t.GetGenericArguments()[0];
                }
            }
            for (Type t = triggerType; t != null; t = t.DeclaringType)
            {
                if (t.DeclaringType != null && typeof(Signal).IsAssignableFrom(t.DeclaringType))
                {
                    return t.DeclaringType;
                }
            }
            throw new ZenjectResolveException("Cannot tell which signal trigger " + triggerType + " fires: "
                + "nest it in its Signal class or derive from TriggerBase<TSignal>.");
        }
    }

    /// <summary>Trigger naming its signal explicitly.</summary>
    public abstract class TriggerBase<TSignal> : TriggerBase where TSignal : Signal
    {
    }
}
