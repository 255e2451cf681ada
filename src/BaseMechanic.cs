/*
 * Base class for turn mechanics. The WasCompleted flag gates CheckForExecute, ExecuteEffect wraps
 * the subclass's Execute coroutine as a UniRx observable, and ResetMechanic clears the flag so the
 * mechanic can run again.
 */
using System;
using System.Collections;
using UniRx;

public abstract class BaseMechanic : IMechanic
{
    public abstract MechanicType MechanicType { get; }
    public bool WasCompleted { get; set; }

    public abstract IEnumerator Execute();
    public bool CheckForExecute() => !WasCompleted;
    public IObservable<Unit> ExecuteEffect(Action onMechanicFinished) => Observable.FromCoroutine(Execute);
    public void ExecuteEvents() { }
    
    public virtual void Initialize()
    {
        
    }
    
    public virtual void Dispose()
    {
        
    }

    public void ResetMechanic()
    {
        WasCompleted = false;
    }
}
