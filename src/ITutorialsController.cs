/*
 * Steps a tutorial forward, finishes its current step and shifts its parent position.
 */
using UnityEngine;

public interface ITutorialsController
{
    bool IsTutorial { get; set; }
    void ShowNextStep();
    void FinishCurrentStep();
    void FixParentPosition(Vector3 offset);
}
