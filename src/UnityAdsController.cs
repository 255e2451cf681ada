/*
 * Initialize loads the stored session count, then waits for network access before initializing
 * Unity Ads. ShowAd only shows an ad that is ready. A Finished result gives the reward and logs it
 * to analytics and the stat controller. A Skipped result logs the skip. Any other result is only
 * reported.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;
using Zenject;

public class UnityAdsController: AdsController, IInitializable
{
	private const string ID = "YOUR_UNITY_ADS_GAME_ID";

	private readonly AsyncProcessor _asyncProcessor;
    private readonly IFBStatController _fbStatController;

	public UnityAdsController(
		IRewardsController _rewardsController, 
		AsyncProcessor asyncProcessor, 
		IAnalyticsController analyticsController,
        IFBStatController fbStatController)
		:base(_rewardsController, analyticsController)
	{
		_asyncProcessor = asyncProcessor;
        _fbStatController = fbStatController;
	}

	public void Initialize()
	{
		// This must run before the coroutine, because IsSessionReady reads the loaded count.
		_adSessions = ReadAdData();
		_asyncProcessor.StartCoroutine(InitializeCoroutine());
	}

	public override bool IsVideoReady()
	{
		return Advertisement.IsReady();
	}

	public override void ShowAd()
	{
		if (IsVideoReady())
		{
			Advertisement.Show(new ShowOptions { resultCallback = OnAdShowEnds });
		}
	}

	private IEnumerator InitializeCoroutine()
	{
		// Polls once per second until the device reports reachability.
		while (Application.internetReachability == NetworkReachability.NotReachable)
		{
			yield return new WaitForSeconds(1f);
		}

		Advertisement.Initialize(ID);

		// A count already at 3 from earlier runs means the button shows at once.
		if (IsSessionReady())
		{
			_analyticsController.SendPaidAdInterfaceShowButtonEvent();
		}
	}

	private void OnAdShowEnds(ShowResult result)
	{
		_analyticsController.SendUnityAdsShowResult(result);

		switch(result)
		{
		case ShowResult.Finished:
			GiveReward();
			_analyticsController.SendPaidAdAppGiftEvent();

            _fbStatController.LogPaidAd();
			break;
		case ShowResult.Skipped:
			_analyticsController.SendPaidAdScreenViewVideoSkippedEvent();
			break;
		}
	}
}
