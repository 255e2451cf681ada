/*
 * Publishes UserClickedTutorialNextButton when clicked.
 */
using Events.GameEvents;
using UnityEngine;

public class TutorialNextButton : MonoBehaviour
{
	private void OnClick()
	{
        EventPublisher.Publish(new UserClickedTutorialNextButton());
	}
}
