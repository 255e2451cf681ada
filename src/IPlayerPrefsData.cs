/// <summary>
/// Marks a class that PlayerPrefsDataHolder saves member by member. A member of such a type is
/// stored as its own nested JSON string.
/// </summary>
public interface IPlayerPrefsData
{
}
