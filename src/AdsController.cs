/*
 * Rewarded-video base class that counts sessions up to three and stores the count in PlayerPrefs,
 * sending an analytics event when the third arrives. When a reward is given, it grants the ad
 * reward, resets the count, raises OnRewardToken and queues 10 coins. Subclasses supply ad
 * readiness and display, and load _adSessions through ReadAdData.
 */
using System;
using UnityEngine;

public abstract class AdsController: IAdsController
{
	protected const string AD_DATA_KEY = "ad_sessions";

	private readonly IRewardsController _rewardsController;

	protected readonly IAnalyticsController _analyticsController;

	public event Action OnRewardToken;

	protected int _adSessions;

	public AdsController(IRewardsController rewardsController, IAnalyticsController analyticsController)
	{
		_rewardsController = rewardsController;
		_analyticsController = analyticsController;
	}

	public abstract bool IsVideoReady();

    public abstract void ShowAd();

	public virtual void ReportSessionStarted()
	{
		// The count stops at 3, so the analytics event fires once per cycle. The value is still
		// written on every call.
		if (_adSessions < 3)
		{
			_adSessions++;

			if (_adSessions == 3)
			{
				_analyticsController.SendPaidAdInterfaceShowNewButtonEvent();
			}
		}

		WriteAdData(_adSessions);
	}

	public virtual bool IsSessionReady()
	{
		return _adSessions == 3;
	}

	protected virtual void GiveReward()
	{
		UserDataHolder.GiveAdReward();

		// A new reward needs three more sessions.
		_adSessions = 0;
		WriteAdData(_adSessions);

		if (OnRewardToken != null)
		{
			OnRewardToken();
		}

		_rewardsController.AddRewardToQueue(RewardType.Coins, 10);
	}

	protected virtual int ReadAdData()
	{
		int result = 0;

		if (PlayerPrefs.HasKey(AD_DATA_KEY))
		{
			result = PlayerPrefs.GetInt(AD_DATA_KEY);
		}

		return result;
	}

	protected virtual void WriteAdData(int data)
	{
		PlayerPrefs.SetInt(AD_DATA_KEY, data);
	}
}
