/// <summary>
/// Picture URLs for wall posts, one set per social network. The host is a placeholder, like the
/// app links the posts carry.
/// </summary>
public static class PostWallPictures
{
    private const string PICTURES_URL = "https://img.game.example/wall/";

    public static string GetWallPostPictureForOK()
    {
        return GetPicture(SocialNetworkType.OK, "invite");
    }

    public static string GetCardPicture(SocialNetworkType type, int cardId)
    {
        return GetPicture(type, "card_" + cardId);
    }

    public static string GetLevelChampionPicture(SocialNetworkType type)
    {
        return GetPicture(type, "level_champion");
    }

    public static string GetLevelCompleteCommonPicture(SocialNetworkType type)
    {
        return GetPicture(type, "level_complete");
    }

    public static string GetSeasonCompletePicture(SocialNetworkType type, int seasonNumber)
    {
        return GetPicture(type, "season_" + seasonNumber);
    }

    public static string GetBagOpenedPicture(SocialNetworkType type)
    {
        return GetPicture(type, "bag_opened");
    }

    /// <summary>
    /// For example VK and "bag_opened" give "https://img.game.example/wall/vk/bag_opened.jpg".
    /// </summary>
    private static string GetPicture(SocialNetworkType type, string name)
    {
        return PICTURES_URL + type.ToString().ToLower() + "/" + name + ".jpg";
    }
}
