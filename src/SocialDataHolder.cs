/// <summary>
/// Keeps the social data container in memory and saves it, along with friends' best scores, through
/// PlayerPrefsSaver. ReadData replaces the container with the saved one, so changes made before
/// that call are dropped. WriteData saves the container back.
/// </summary>
public class SocialDataHolder
{
	public SocialDataContainer Container;

	public SocialDataHolder()
	{
		Container = new SocialDataContainer();
	}

	public void ReadData()
	{
		Container = PlayerPrefsSaver.ReadSocialDataContainer();
	}

	public void WriteData()
	{
		PlayerPrefsSaver.WriteSocialDataContainer(Container);
	}

	/// <summary>
	/// Converts a server best-score response into one entry per friend, holding the score and the
	/// uid, tagged with the level and season before saving.
	/// </summary>
	public void AddBestScore(ServerDataModel.BestScoreResponse response, int levelIndex, int seasonIndex)
	{
		FriendsBestScore result = new FriendsBestScore();
		result.Level = levelIndex;
		result.Season = seasonIndex;
		foreach (var element in response.data)
		{
			FriendsLevelInfo info = new FriendsLevelInfo();
			info.Score = element.data.score;
			info.Uid = element.ppid;
			result.LevelInfo.Add(info);
		}

		PlayerPrefsSaver.AddFriendsBestScore(result, levelIndex, seasonIndex);
	}

	public FriendsBestScore GetBestScore(int levelIndex, int seasonIndex)
	{
		return PlayerPrefsSaver.GetFriendsBestScore(levelIndex, seasonIndex);
	}

	/// <summary>
	/// This empties the in-memory friend list as well as both saved stores.
	/// </summary>
	public void Clean()
	{
		Container.AppFriends.Clear();
		PlayerPrefsSaver.CleanSocialDataContainer();
		PlayerPrefsSaver.CleanFriendsBestScore();
	}
}
