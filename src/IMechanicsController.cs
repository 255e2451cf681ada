/*
 * Runs the mechanics as a coroutine with a finish callback, resets them fully or by field changes,
 * and reports completion.
 */
using System;
using System.Collections;

public interface IMechanicsController
{
    bool IsExecuting { get; }
    IEnumerator ExecuteMechanics(Action onMechanicFinished);
    void ResetMechanics();
    void ResetMechanicsDependingOnFieldChanges();
    bool WasAllMechanicsCompleted();
}
