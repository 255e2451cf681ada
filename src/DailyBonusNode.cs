/*
 * Draws one day's tile in the daily bonus strip from the gift table entry indexed by its Day
 * field. Life rewards show a bare count. Move rewards show "+count" with a localized label under
 * it. Any other reward hides the count and lowers the reward sprite. The tile for the current day
 * gets the today background, the big circle, a raised day label and the today text's colors. Every
 * other day gets the common styling.
 */
using System;

using DG.Tweening;

using UnityEngine;

public class DailyBonusNode : MonoBehaviour
{
	[SerializeField]
	private TextMeshController _todayText;
	[SerializeField]
	private TextMeshController _dayText;
	public int Day;
	[SerializeField]
	private tk2dSprite _bgSprite;
	[SerializeField]
	private tk2dSprite _circleSprite;
	public tk2dSprite RewardSprite;
	[SerializeField]
	private TextMeshController _CountText;
	private Coroutine _animationCoroutine;
	private Tweener _animationTweener;
	public void Initialize(int currentDay)
	{
		bool today = (currentDay == Day);
		bool passed = (currentDay > Day);
		// Day is a zero-based index into the gift table, so Day 0 is labelled as day 1 below.
		EverydayGiftData giftData = Constants.EVERYDAY_GIFTS[Day];

		_CountText.gameObject.SetActive(true);
		// This resets the raised position first, because the no-count branch moves the sprite down
		// to y = 0 and a reused tile would otherwise keep that.
		RewardSprite.transform.localPosition = new Vector3(0f, 15f, -2f);

		if (giftData.Type == RewardType.Life)
		{
			_CountText.SetText(giftData.Count.ToString());
		}
		else if (giftData.Type == RewardType.Move)
		{
			_CountText.SetText("+" + giftData.Count.ToString() + "\n\n" + LanguageController.GetText(LangElement.DailyBonusWindow_Moves));
		}
		else
		{
			_CountText.gameObject.SetActive(false);
			RewardSprite.transform.localPosition = new Vector3(0f, 0f, -2f);
		}

		_todayText.gameObject.SetActive(today);

		_dayText.SetText(string.Format(LanguageController.GetText(LangElement.DailyBonusWindow_Day), (Day + 1)));

		if (today)
		{
			_dayText.transform.localPosition = new Vector3(0f, 125f, -2f);

			_dayText.TextMesh.color = _todayText.TextMesh.color;
			_dayText.SetEffectColor(_todayText.EffectColor);
		}
		else
		{
			_dayText.transform.localPosition = new Vector3(0f, 105f, -2f);

			_dayText.TextMesh.color = new Color(171f / 255f, 79f / 255f, 227f / 255f);
			_dayText.SetEffectColor(Color.white);
		}

		_bgSprite.SetSprite("BG_" + (today ? "today" : "common"));
		_circleSprite.SetSprite("Circle_" + (today ? "big" : "small"));
	}
}
