// Stand-in for UniRx (namespace UniRx): Unit, Subject, Observable.FromCoroutine/Return/ReturnUnit/Empty/Create/Concat/WhenAll, Subscribe helpers, AsUnitObservable and ToYieldInstruction, on System.IObservable<T>. Coroutines run on a hidden host object on the stand-in player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    [Serializable]
    public struct Unit : IEquatable<Unit>
    {
        public static Unit Default { get { return default(Unit); } }
        public bool Equals(Unit other) { return true; }
        public override bool Equals(object obj) { return obj is Unit; }
        public override int GetHashCode() { return 0; }
        public override string ToString() { return "()"; }
        public static bool operator ==(Unit a, Unit b) { return true; }
        public static bool operator !=(Unit a, Unit b) { return false; }
    }

    public sealed class Subject<T> : IObservable<T>, IObserver<T>, IDisposable
    {
        readonly List<IObserver<T>> m_observers = new List<IObserver<T>>();
        bool m_stopped, m_disposed;
        Exception m_error;

        public bool HasObservers { get { return m_observers.Count > 0; } }

        public void OnNext(T value)
        {
            if (m_stopped) return;
            foreach (IObserver<T> o in m_observers.ToArray()) o.OnNext(value);
        }

        public void OnError(Exception error)
        {
            if (m_stopped) return;
            m_stopped = true;
            m_error = error;
            IObserver<T>[] all = m_observers.ToArray();
            m_observers.Clear();
            foreach (IObserver<T> o in all) o.OnError(error);
        }

        public void OnCompleted()
        {
            if (m_stopped) return;
            m_stopped = true;
            IObserver<T>[] all = m_observers.ToArray();
            m_observers.Clear();
            foreach (IObserver<T> o in all) o.OnCompleted();
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (observer == null) throw new ArgumentNullException("observer");
            if (m_disposed) throw new ObjectDisposedException("Subject");
            if (m_stopped)
            {
                if (m_error != null) observer.OnError(m_error); else observer.OnCompleted();
                return Disposable.Empty;
            }
            m_observers.Add(observer);
            return Disposable.Create(() => m_observers.Remove(observer));
        }

        /// <summary>
        /// After Dispose, OnNext, OnError and OnCompleted do nothing here; UniRx's Subject throws
        /// ObjectDisposedException from them.
        /// </summary>
        public void Dispose() { m_disposed = true; m_observers.Clear(); }
    }

    public static class Disposable
    {
        public static readonly IDisposable Empty = new ActionDisposable(null);
        public static IDisposable Create(Action dispose) { return new ActionDisposable(dispose); }

        sealed class ActionDisposable : IDisposable
        {
            Action m_action;
            public ActionDisposable(Action action) { m_action = action; }
            public void Dispose()
            {
                Action a = m_action;
                m_action = null;
                if (a != null) a();
            }
        }
    }

    public static class Observer
    {
        public static IObserver<T> Create<T>(Action<T> onNext, Action<Exception> onError, Action onCompleted)
        {
            return new AnonymousObserver<T>(onNext, onError, onCompleted);
        }

        sealed class AnonymousObserver<T> : IObserver<T>
        {
            readonly Action<T> m_next;
            readonly Action<Exception> m_error;
            readonly Action m_completed;
            bool m_stopped;

            public AnonymousObserver(Action<T> onNext, Action<Exception> onError, Action onCompleted)
            {
                m_next = onNext; m_error = onError; m_completed = onCompleted;
            }

            public void OnNext(T value) { if (!m_stopped && m_next != null) m_next(value); }
            public void OnError(Exception error)
            {
                if (m_stopped) return;
                m_stopped = true;
                // With no onError handler the error is only logged; UniRx's default Subscribe
                // rethrows it.
                if (m_error != null) m_error(error); else Debug.LogException(error);
            }
            public void OnCompleted()
            {
                if (m_stopped) return;
                m_stopped = true;
                if (m_completed != null) m_completed();
            }
        }
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source)
        {
            return source.Subscribe(Observer.Create<T>(null, null, null));
        }
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return source.Subscribe(Observer.Create(onNext, null, null));
        }
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action onCompleted)
        {
            return source.Subscribe(Observer.Create(onNext, null, onCompleted));
        }
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError)
        {
            return source.Subscribe(Observer.Create(onNext, onError, null));
        }
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError, Action onCompleted)
        {
            return source.Subscribe(Observer.Create(onNext, onError, onCompleted));
        }
    }

    /// <summary>A yield instruction that subscribes at once and waits until the observable completes or fails.</summary>
    public class ObservableYieldInstruction<T> : CustomYieldInstruction, IDisposable
    {
        readonly bool m_throwOnError;
        IDisposable m_subscription;
        bool m_done, m_canceled;

        public T Result { get; private set; }
        public bool HasResult { get; private set; }
        public Exception Error { get; private set; }
        public bool HasError { get { return Error != null; } }
        public bool IsDone { get { return m_done; } }
        public bool IsCanceled { get { return m_canceled; } }

        public ObservableYieldInstruction(IObservable<T> source, bool throwOnError)
        {
            m_throwOnError = throwOnError;
            try
            {
                m_subscription = source.Subscribe(Observer.Create<T>(
                    v => { Result = v; HasResult = true; },
                    e => { Error = e; m_done = true; },
                    () => m_done = true));
            }
            catch (Exception e) { Error = e; m_done = true; }
        }

        public override bool keepWaiting
        {
            get
            {
                if (m_canceled) return false;
                if (m_done && HasError && m_throwOnError)
                {
                    Exception e = Error;
                    Error = null;
                    throw e;
                }
                return !m_done;
            }
        }

        public void Dispose()
        {
            if (m_subscription != null) m_subscription.Dispose();
            m_canceled = true;
        }
    }

    public static partial class Observable
    {
        // ---- sources ----
        public static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe) { return new AnonymousObservable<T>(subscribe); }

        public static IObservable<T> Return<T>(T value)
        {
            return Create<T>(o => { o.OnNext(value); o.OnCompleted(); return Disposable.Empty; });
        }

        public static IObservable<Unit> ReturnUnit() { return Return(Unit.Default); }

        public static IObservable<T> Empty<T>() { return Create<T>(o => { o.OnCompleted(); return Disposable.Empty; }); }

        /// <summary>Runs the coroutine on the player loop when subscribed; emits Unit and completes when it ends.</summary>
        public static IObservable<Unit> FromCoroutine(Func<IEnumerator> coroutine)
        {
            return Create<Unit>(o =>
            {
                var run = new CoroutineRun(coroutine(), () => { o.OnNext(Unit.Default); o.OnCompleted(); }, o.OnError);
                return Disposable.Create(run.Cancel);
            });
        }

        // ---- combinators ----
        public static IObservable<Unit> AsUnitObservable<T>(this IObservable<T> source)
        {
            return Create<Unit>(o => source.Subscribe(Observer.Create<T>(v => o.OnNext(Unit.Default), o.OnError, o.OnCompleted)));
        }

        public static IObservable<T> Concat<T>(params IObservable<T>[] sources) { return Concat((IEnumerable<IObservable<T>>)sources); }

        public static IObservable<T> Concat<T>(this IObservable<T> first, IObservable<T> second) { return Concat(new[] { first, second }); }

        /// <summary>Subscribes to each source after the previous one completed.</summary>
        public static IObservable<T> Concat<T>(this IEnumerable<IObservable<T>> sources)
        {
            return Create<T>(o =>
            {
                IEnumerator<IObservable<T>> e = sources.GetEnumerator();
                IDisposable current = null;
                bool canceled = false;
                Action next = null;
                next = () =>
                {
                    if (canceled) return;
                    bool has;
                    try { has = e.MoveNext(); }
                    catch (Exception ex) { o.OnError(ex); return; }
                    if (!has) { o.OnCompleted(); return; }
                    current = e.Current.Subscribe(Observer.Create<T>(o.OnNext, o.OnError, () => next()));
                };
                next();
                return Disposable.Create(() => { canceled = true; if (current != null) current.Dispose(); });
            });
        }

        /// <summary>Subscribes to all sources at once; emits the last value of each (in order) when all completed.</summary>
        public static IObservable<T[]> WhenAll<T>(params IObservable<T>[] sources) { return WhenAll((IEnumerable<IObservable<T>>)sources); }

        public static IObservable<T[]> WhenAll<T>(this IEnumerable<IObservable<T>> sources)
        {
            return Create<T[]>(o =>
            {
                var list = new List<IObservable<T>>(sources);
                var values = new T[list.Count];
                int left = list.Count;
                bool failed = false;
                var subs = new List<IDisposable>();
                if (left == 0) { o.OnNext(values); o.OnCompleted(); return Disposable.Empty; }
                for (int i = 0; i < list.Count; i++)
                {
                    int index = i;
                    // A failing source ends the result with OnError but the other sources stay
                    // subscribed; UniRx's WhenAll disposes them all.
                    subs.Add(list[i].Subscribe(Observer.Create<T>(
                        v => values[index] = v,
                        ex => { if (!failed) { failed = true; o.OnError(ex); } },
                        () => { if (!failed && --left == 0) { o.OnNext(values); o.OnCompleted(); } })));
                }
                return Disposable.Create(() => { foreach (IDisposable d in subs) d.Dispose(); });
            });
        }

        public static IObservable<Unit> WhenAll(params IObservable<Unit>[] sources)
        {
            return WhenAll((IEnumerable<IObservable<Unit>>)sources).AsUnitObservable();
        }

        public static IObservable<Unit> WhenAll(this IEnumerable<IObservable<Unit>> sources)
        {
            return WhenAll<Unit>(sources).AsUnitObservable();
        }

        // ---- to coroutines ----
        public static ObservableYieldInstruction<T> ToYieldInstruction<T>(this IObservable<T> source)
        {
            return new ObservableYieldInstruction<T>(source, true);
        }

        public static ObservableYieldInstruction<T> ToYieldInstruction<T>(this IObservable<T> source, bool throwOnError)
        {
            return new ObservableYieldInstruction<T>(source, throwOnError);
        }

        sealed class AnonymousObservable<T> : IObservable<T>
        {
            readonly Func<IObserver<T>, IDisposable> m_subscribe;
            public AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe) { m_subscribe = subscribe; }
            /// <summary>
            /// The subscriber's observer goes straight to the function, so the returned resource is
            /// not disposed when the source completes or fails, unlike UniRx's Create.
            /// </summary>
            public IDisposable Subscribe(IObserver<T> observer) { return m_subscribe(observer) ?? Disposable.Empty; }
        }

        /// <summary>One coroutine run on the dispatcher object; reports completion or the first exception.</summary>
        sealed class CoroutineRun
        {
            Coroutine m_coroutine;
            bool m_canceled;

            public CoroutineRun(IEnumerator routine, Action onDone, Action<Exception> onError)
            {
                m_coroutine = MainThreadDispatcher.Instance.StartCoroutine(Wrap(routine, onDone, onError));
            }

            IEnumerator Wrap(IEnumerator routine, Action onDone, Action<Exception> onError)
            {
                var stack = new Stack<IEnumerator>();
                stack.Push(routine);
                while (stack.Count > 0)
                {
                    if (m_canceled) yield break;
                    IEnumerator top = stack.Peek();
                    bool moved;
                    try { moved = top.MoveNext(); }
                    catch (Exception e) { if (onError != null) onError(e); yield break; }
                    if (!moved) { stack.Pop(); continue; }
                    object y = top.Current;
                    if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { stack.Push(nested); continue; }
                    yield return y;
                }
                if (!m_canceled && onDone != null) onDone();
            }

            public void Cancel()
            {
                m_canceled = true;
                if (m_coroutine != null && MainThreadDispatcher.Exists) MainThreadDispatcher.Instance.StopCoroutine(m_coroutine);
            }
        }
    }

    /// <summary>The hidden object that runs UniRx's coroutines (kept across scene loads, made again after a reset).</summary>
    public sealed class MainThreadDispatcher : MonoBehaviour
    {
        static MainThreadDispatcher s_instance;

        internal static bool Exists { get { return s_instance; } }

        public static MainThreadDispatcher Instance
        {
            get
            {
                if (!s_instance)
                {
                    var go = new GameObject("MainThreadDispatcher");
                    s_instance = go.AddComponent<MainThreadDispatcher>();
                    DontDestroyOnLoad(go);
                }
                return s_instance;
            }
        }
    }
}
