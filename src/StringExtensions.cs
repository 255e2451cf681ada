/*
 * String helpers: one shortens text to a set count of characters plus an ellipsis, and one maps a
 * lowercase color word to an ItemColor.
 */
using UnityEngine;
				
public static class StringExtensions
{
    /// <summary>
    /// Text of exactly lenght characters comes back unchanged. Longer text keeps lenght characters
    /// plus "...", so "abcdefgh" with 4 gives "abcd...".
    /// </summary>
    public static string CutToFriendNameFormat(this string str, int lenght)
    {
        if (str.Length <= lenght)
            return str;

        return str.Substring(0, lenght) + "...";
    }

    public static ItemColor GetItemColor (this string input)
    {
        switch (input)
        {
            case "blue":
                return ItemColor.blue;
            case "green":
                return ItemColor.green;
            case "yellow":
                return ItemColor.yellow;
            case "purple":
                return ItemColor.purple;
            case "red":
                return ItemColor.red;
            case "orange":
                return ItemColor.orange;
        }
        // Matching is case-sensitive, so any unlisted value, such as "Blue", falls back to blue.
        return ItemColor.blue;

    }
}
