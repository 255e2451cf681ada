using System;
using UniRx;

public interface IMechanic
{
    MechanicType MechanicType { get; }
    bool WasCompleted { get; set; }
    void Initialize();
    void Dispose();
    void ResetMechanic();
    bool CheckForExecute();
    /// <summary>
    /// MechanicsController waits for the returned observable to complete before it calls
    /// ExecuteEvents.
    /// </summary>
    IObservable<Unit> ExecuteEffect(Action onMechanicFinished);
    void ExecuteEvents();
}
