/*
 * Runs the game's mechanics one at a time in the order the view lists, and tracks whether they
 * have finished. Zenject calls Initialize, which registers a field-change event handler and marks
 * every mechanic completed before initialising it. Zenject's Dispose unregisters that handler and
 * disposes each mechanic. ExecuteMechanics is a coroutine: for each listed type it looks up the
 * mechanic, waits for its effect, fires its events, then moves on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using Zenject;

public class MechanicsController : IMechanicsController, IInitializable, IDisposable
{
    #region Private Fields

    private readonly MechanicsView _view;
    private readonly List<IMechanic> _mechanics;

    #endregion

    #region Constructors

    public MechanicsController(MechanicsView view, List<IMechanic> mechanics)
    {
        _view = view;
        _mechanics = mechanics;
    }

    #endregion

    #region Public Methods

    public void Initialize()
    {
        EventSubscriptions.Add<EventHandlers.GameEventHandlers.FieldHasBeenChangedHandler>();
        foreach (var mechanic in _mechanics)
        {
            // Set before Initialize so WasAllMechanicsCompleted reports true until a mechanic is
            // actually executed.
            mechanic.WasCompleted = true;
            mechanic.Initialize();
        }
    }

    public void Dispose()
    {
        EventSubscriptions.Remove<EventHandlers.GameEventHandlers.FieldHasBeenChangedHandler>();
        _mechanics.ForEach(c => c.Dispose());
    }

    public bool IsExecuting { get; private set; }

    public IEnumerator ExecuteMechanics(Action onMechanicFinished)
    {
        foreach (var executeOrder in _view.ExecuteOrders)
        {
            // A type with no matching mechanic gives null and is skipped, as is a mechanic whose
            // CheckForExecute returns false.
            var mechanic = GetMechanic(executeOrder);
            if (mechanic == null || !mechanic.CheckForExecute())
            {
                continue;
            }
            // WasCompleted stays false while the effect runs, so WasAllMechanicsCompleted reports
            // false mid-execution; the mechanic itself sets it when done.
            mechanic.WasCompleted = false;
            IsExecuting = true;
            yield return mechanic.ExecuteEffect(onMechanicFinished).ToYieldInstruction();
            mechanic.ExecuteEvents();
            IsExecuting = false;
        }
        // Runs once after the whole order has been walked, even when no mechanic ran.
        onMechanicFinished();
    }

    public void ResetMechanics()
    {
        _mechanics.ForEach(c => c.ResetMechanic());
    }

    public void ResetMechanicsDependingOnFieldChanges()
    {
        foreach (var mechanic in _mechanics)
        {
            // Only mechanics whose type is in the view's list are reset; the others keep their
            // state.
            if (!_view.MechanicsDependingOnFieldChanges.Contains(mechanic.MechanicType))
            {
                continue;
            }
            mechanic.ResetMechanic();
        }
    }

    public bool WasAllMechanicsCompleted()
    {
        // True when no mechanic has WasCompleted false; an empty list also gives true.
        return _mechanics.FirstOrDefault(c => !c.WasCompleted) == null;
    }

    #endregion

    #region Private Methods

    private IMechanic GetMechanic(MechanicType mechanicType)
    {
        // If two mechanics share a type, the first in the list is the one found.
        return _mechanics.FirstOrDefault(c => c.MechanicType == mechanicType);
    }

    #endregion
}
