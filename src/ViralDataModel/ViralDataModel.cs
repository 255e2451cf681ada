/*
 * Saved form of the viral counters and friend request entries, turned into and out of JSON with
 * one key per field. ToJsonString nests each friend request as its own JSON object. ReadFromJson
 * rebuilds the list from those objects and overwrites every other field directly. The helper array
 * is the one exception: it is kept as is when its key is absent and merged when the key is
 * present.
 */
using System;
using System.Collections.Generic;

using JsonObject;

namespace ViralDataModel
{
	public class ViralData
	{
		public bool QuestCompleted;

		public List<FriendRequestData> FriendsRequests;

		public string FriendRequestTime;

		public string[] FriendHelperData;

		public bool IsAppRatePressed;

		public string LastLiveRequestTime;

		public int ViralAmountActions;

		public int FactDisplayCount;

		private const string QUEST_COMPLETED_KEY = "quest_completed";
		private const string FRIEND_REQUESTS_KEY = "friend_requests";
		private const string FRIEND_REQUEST_TIME_KEY = "request_time";
		private const string FRIEND_HELPER = "friend_helper";
		private const string APP_RATE_PRESSED = "app_rate_pressed";
		private const string FACT_COUNT = "fact_count";
		private const string LIVE_MESSAGE_KEY = "live_messages";
		private const string LAST_LIVE_REQUEST_TIME = "last_live_request_time";
		private const string VIRAL_AMOUNT_ACTIONS_KEY = "viral_amount_actions";

		public ViralData()
		{
			FriendsRequests = new List<FriendRequestData>();

			// The helper array starts with 53 slots, with the first holding the mermaid helper and
			// the rest null.
			FriendHelperData = new string[53];
			FriendHelperData[0] = ViralController.MERMAID_HELPER;

			LastLiveRequestTime = string.Empty;
		}

		public string ToJsonString()
		{
			JSON viralData = new JSON();
			viralData.fields.Add(QUEST_COMPLETED_KEY, QuestCompleted);

			JSON[] jsonFriendRequests = new JSON[FriendsRequests.Count];
			for (int i = 0; i < jsonFriendRequests.Length; i++)
			{
				jsonFriendRequests[i] = new JSON(FriendsRequests[i].ToJsonString());
			}

			viralData.fields.Add(FRIEND_REQUESTS_KEY, jsonFriendRequests);

			viralData.fields.Add(FRIEND_REQUEST_TIME_KEY, FriendRequestTime);
			viralData.fields.Add(FRIEND_HELPER, FriendHelperData);
			viralData.fields.Add(APP_RATE_PRESSED, IsAppRatePressed);
			viralData.fields.Add(FACT_COUNT, FactDisplayCount);
			viralData.fields.Add(LAST_LIVE_REQUEST_TIME, LastLiveRequestTime);
			viralData.fields.Add(VIRAL_AMOUNT_ACTIONS_KEY, ViralAmountActions);

			return viralData.serialized;
		}

		public void ReadFromJson(string json)
		{
			JSON viralData = new JSON(json);

			QuestCompleted = viralData.ToBoolean(QUEST_COMPLETED_KEY);

			// Each array element is read into a new FriendRequestData, and the result replaces the
			// list built in the constructor.
			JSON[] jsonFriendRequests = viralData.ToArray<JSON>(FRIEND_REQUESTS_KEY);
			FriendsRequests = new List<FriendRequestData>();
			for (int i = 0; i < jsonFriendRequests.Length; i++)
			{
				FriendRequestData friendRequestData = new FriendRequestData();
				friendRequestData.ReadFromJsonObject(jsonFriendRequests[i]);
				FriendsRequests.Add(friendRequestData);
			}

			FriendRequestTime = viralData.ToString(FRIEND_REQUEST_TIME_KEY);

			if (viralData.fields.ContainsKey(FRIEND_HELPER))
			{
				string[] possibleFriends = viralData.ToArray<string>(FRIEND_HELPER);
				// A shorter saved array is copied over the front of the current one and keeps the
				// current tail. For example, 10 saved names fill slots 0 to 9, and slots 10 to 52
				// keep their values, including the defaults. A saved array of 53 or more entries
				// replaces the current one outright.
				if (possibleFriends.Length < FriendHelperData.Length)
				{
					Array.Copy(possibleFriends, FriendHelperData, possibleFriends.Length);
				}
				else
				{
					FriendHelperData = possibleFriends;
				}
			}

			IsAppRatePressed = viralData.ToBoolean(APP_RATE_PRESSED);
			FactDisplayCount = viralData.ToInt(FACT_COUNT);

			LastLiveRequestTime = viralData.ToString(LAST_LIVE_REQUEST_TIME);
			ViralAmountActions = viralData.ToInt(VIRAL_AMOUNT_ACTIONS_KEY);
		}
	}

	/// <summary>
	/// One friend request entry, an id and the time of the last request, stored as JSON strings
	/// under Id and LastTime.
	/// </summary>
	public class FriendRequestData
	{
		public string Id;

		public string LastTime;

		/// <summary>
		/// Format used for LastTime here and for the last live request time that ViralController
		/// stores.
		/// </summary>
		public const string TIME_PATTERN = "yyyy.MM.dd HH:mm:ss";

		private const string ID_KEY = "Id";
		private const string LASTTIME_KEY = "LastTime";

		public void ReadFromJsonObject(JSON jsonObject)
		{
			Id = jsonObject.ToString(ID_KEY);
			LastTime = jsonObject.ToString(LASTTIME_KEY);
		}

		public string ToJsonString()
		{
			JSON jsonObject = new JSON();
			jsonObject.fields.Add(ID_KEY, Id);
			jsonObject.fields.Add(LASTTIME_KEY, LastTime);
			return jsonObject.serialized;
		}
	}
}
