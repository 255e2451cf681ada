/*
 * Holds the scene references that GameController animates, namely the field cells and the bags
 * line. Its two private click handlers each just publish one event.
 */
using System.Collections.Generic;
using Events.GameEvents;
using UnityEngine;

public class GameView : MonoBehaviour
{
    public Transform FieldParent;
    /// <summary>
    /// GameController indexes this list as row * FIELD_SIZE + column, so its order must be
    /// row-major.
    /// </summary>
    public List<GameObject> Cells;

    public GameObject BagsParent;
    public List<GameObject> BagsLine;

    public GameObject ExitButton;
    public GameObject SettingsButton;

    private void ExitButtonClick()
    {
        EventPublisher.Publish(new ExitButtonClicked());
    }

    private void SettingsButtonClick()
    {
        EventPublisher.Publish(new SettingsButtonClicked());
    }
}
