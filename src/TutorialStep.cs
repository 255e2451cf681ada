/*
 * One tutorial step. Starting it shows the object, focuses a bonus icon for the click-bonus step
 * types, subscribes the FinishTutorialStep handler, and publishes hints for HintCoords with no
 * delay. Finishing it publishes a FocusBonus with Count, removes the subscription and hides the
 * object. Each start should be matched by one finish, so the subscription is added and removed in
 * pairs.
 */
using System.Collections.Generic;
using EventHandlers.GameEventHandlers;
using Events.GameEvents;
using UnityEngine;

public class TutorialStep : MonoBehaviour
{
	[SerializeField]
	private TutorialStepType _stepType;

	[SerializeField]
	public LangElement langElement;

	public List<ItemCoords> HintCoords = new List<ItemCoords>();

    public void StartStep()
    {
        gameObject.SetActive(true);

        switch (_stepType)
        {
            // Step types outside these three focus no bonus icon.
            case TutorialStepType.ClickSingleBonusIcon:
                EventPublisher.Publish(new FocusBonus(BonusType.Single));
                break;
            case TutorialStepType.ClickLineBonusIcon:
                EventPublisher.Publish(new FocusBonus(BonusType.Line));
                break;
            case TutorialStepType.ClickMixerBonusIcon:
                EventPublisher.Publish(new FocusBonus(BonusType.Mixer));
                break;

        }
        EventSubscriptions.Add<FinishTutorialStep>();

        EventPublisher.Publish(new HintItems(HintCoords, delay: 0, true));
    }

    public void FinishStep()
    {
        EventPublisher.Publish(new FocusBonus(BonusType.Count));
        EventSubscriptions.Remove<FinishTutorialStep>();
        gameObject.SetActive(false);
    }
}
