/*
 * Serializable wrapper that holds one tutorial step for the list in Tutorial.
 */
using System;

[Serializable]
public class TutorialStepLocalization
{
	public TutorialStep Step;
}
