public static class ItemColorExtensions
{
    /// <summary>
    /// The name the level data uses for the colour, the inverse of string.GetItemColor: blue gives
    /// "blue".
    /// </summary>
    public static string GetServerName(this ItemColor color)
    {
        return color.ToString();
    }
}
