/*
 * Steps through a list of tutorial steps one call at a time and publishes TutorialFinished once
 * the steps run out.
 */
using System.Collections.Generic;
using Events.GameEvents;
using UnityEngine;

public class Tutorial : MonoBehaviour
{
	public List<TutorialStepLocalization> StepLocs;

	/// <summary>
	/// Starts at -1, so the first ShowNextStep call starts step 0.
	/// </summary>
	private int _currentStep = -1;

	public void ShowNextStep()
	{
		this._currentStep++;
		// Once the index passes the last step, the finish branch runs on this and every later
		// call.
		if (this._currentStep > this.StepLocs.Count - 1)
		{
			EventPublisher.Publish(new TutorialFinished());
			int model = 0;
			var strArray = this.name.Split("_".ToCharArray(),System.StringSplitOptions.RemoveEmptyEntries);
			foreach (string s in strArray)
			{
				if (int.TryParse(s, out model))
				{
					break;
				}
			}
			return;
		}
		this.StepLocs[this._currentStep].Step.StartStep();
	}

	public void FinishCurrentStep()
	{
		// Only valid while a step is showing. Before the first ShowNextStep, or after the last
		// step, the index falls outside the list.
		this.StepLocs[this._currentStep].Step.FinishStep();
	}
}
