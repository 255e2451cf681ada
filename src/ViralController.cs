/*
 * Tracks social and promotional counters in a static ViralData record that Initialize loads from
 * PlayerPrefs. The static methods read or change that record, so Initialize must run before any of
 * them. Most changes to the record are written back immediately. The friends quest flag and the
 * coin request flag live only in memory and are never saved.
 */
using System.Collections.Generic;

using Zenject;

public class ViralController : IInitializable
{
	private static bool _questFriends;

	private static ViralDataModel.ViralData _data;

	public const string MERMAID_HELPER = "mermaid";
	private const int MAX_COINS_PER_DAY = 3;
	private static bool _isCanSendCoinsRequests;

	public ViralController() { }

	public void Initialize()
	{
		_data = PlayerPrefsSaver.ReadViralData();
	}

	/// <summary>
	/// Writes the record back after the app resumes, once the lives timing step has run.
	/// </summary>
	public static void RefreshDataAfterUnpause()
	{
		CalculateLivesMessagesTime();
		PlayerPrefsSaver.WriteViralData(_data);
	}

	#region fiend_quest

	public static void Report3FriendsInGame()
	{
		_questFriends = true;
	}

	public static void ReportClearFriends()
	{
		_questFriends = false;
	}

	public static void ReportQuestRewardToken()
	{
		_data.QuestCompleted = true;
		PlayerPrefsSaver.WriteViralData(_data);

		EventPublisher.Publish(new Events.ViralQuestCompleted());
	}

	/// <summary>
	/// Builds a fresh dictionary reporting each quest condition separately: the friends flag, a
	/// fixed level check through UserDataHolder, and whether the reward was already taken.
	/// </summary>
	public static Dictionary<ViralQuestType, bool> CheckViralQuest()
	{
		Dictionary<ViralQuestType, bool> result = new Dictionary<ViralQuestType, bool>();

		result[ViralQuestType.Friends] = _questFriends;
		result[ViralQuestType.Levels] = UserDataHolder.IsLevelPassed(0, 9, LevelType.Normal);
		result[ViralQuestType.AlreadyCompleted] = _data.QuestCompleted;

		return result;
	}

	#endregion fiend_quest
	#region app_rate

	public static void ReportLogout()
	{
		PlayerPrefsSaver.WriteViralData(_data);
	}


	public static bool IsAppRatePressed()
	{
		return _data.IsAppRatePressed;
	}


	public static void ReportAppRatePressed()
	{
		_data.IsAppRatePressed = true;
		PlayerPrefsSaver.WriteViralData(_data);
	}

	#endregion app_rate

	#region interesting_facts

	/// <summary>
	/// Returns true on every sixth call. The counter climbs from 0 to 5, and the call that finds it
	/// at 5 resets it to 0 and returns true. Starting from 0, calls one to five return false and
	/// the sixth returns true. Each call saves the counter.
	/// </summary>
	public static bool IncreaseFactCounter()
	{
		bool result = false;
		if (_data.FactDisplayCount < 5)
		{
			_data.FactDisplayCount++;
		}
		else
		{
			_data.FactDisplayCount = 0;
			result = true;
		}
		UnityEngine.Debug.Log("interesting fact counter: " + _data.FactDisplayCount);
		PlayerPrefsSaver.WriteViralData(_data);
		return result;
	}
	#endregion interesting_facts

	#region lives_with_friends
	public static void AddLivesMessages(List<ServerDataModel.SocialMailData> prize)
	{

	}

	public static void TakeLivesFromFriends(int count)
	{
		PlayerPrefsSaver.WriteViralData(_data);
		UserDataHolder.RestoreLivesWithFriends(count);
	}

	public static void ReportSendLives()
	{

	}

	/// <summary>
	/// Stores the current local time in the friend request pattern so that IsCanSendLiveRequestNow
	/// can compare calendar days.
	/// </summary>
	public static void ReportAskLives()
	{
		_data.LastLiveRequestTime = System.DateTime.Now.ToString(ViralDataModel.FriendRequestData.TIME_PATTERN);
		PlayerPrefsSaver.WriteViralData(_data);
	}

	public static bool IsCanSendLiveRequestNow()
	{
		// A null or empty stored time means no request has been made yet.
		if (string.IsNullOrEmpty(_data.LastLiveRequestTime)) { return true; }

		// TryParse overwrites dt, so its starting value does not matter. A stored time that fails
		// to parse falls through and blocks requests. For example, a request stored at 23:00 on 5
		// March blocks until midnight, even though under an hour remains.
		System.DateTime dt = System.DateTime.Now;
		if (System.DateTime.TryParse(_data.LastLiveRequestTime, out dt))
		{
			// One request per calendar day: allowed once the stored date is in an earlier year or an
			// earlier day of the year.
			if (System.DateTime.Now.Year > dt.Year) { return true; }
			if (System.DateTime.Now.DayOfYear > dt.DayOfYear) { return true; }
		}
		return false;
	}

	static void CalculateLivesMessagesTime()
	{

	}

	#endregion lives_with_friends

	#region increase_coins_from_friends
	/// <summary>
	/// Once the reported count reaches MAX_COINS_PER_DAY (3), coin requests are turned off. Lower
	/// counts leave the flag as it is.
	/// </summary>
	public static void ReportCountFriendWithoutCoin(int count)
	{
		if (count >= MAX_COINS_PER_DAY)
		{
			_isCanSendCoinsRequests = false;
		}
	}

	public static bool IsCanSendCoinsRequest()
	{
		return _isCanSendCoinsRequests;
	}
	#endregion increase_coins_from_friends
	#region analytics

	public static int GetViralActionId()
	{
		return _data.ViralAmountActions;
	}

	public static void IncreaseViralActionId()
	{
		_data.ViralAmountActions++;
		PlayerPrefsSaver.WriteViralData(_data);
	}
	#endregion analytics
}
