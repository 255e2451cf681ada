/*
 * Builds an id from a season and a level: a letter for seasons 0 to 9, followed by the level's
 * tens index.
 */
using UnityEngine;

public class SeafriendType
{
    public static string GetSeafriendId(int season, int level)
    {
        // For example, season 1 and level 9 give (9 + 1) / 10 = 1, so "b1", while level 8 gives 0,
        // so "b0".
        var numberByLevel = GetNumberByLevel(level);

        // Integer division truncates toward zero, so the id is empty only for levels of -11 or
        // below.
        if (numberByLevel >= 0)
        {
            var letter = GetLetterBySeason(season);
            return letter + numberByLevel;
        }
    
        return string.Empty;
    }

    static string GetLetterBySeason(int season)
    {
        switch (season)
        {
            case 0:
                return "a";
            case 1:
                return "b";
            case 2:
                return "c";
            case 3:
                return "d";
            case 4:
                return "e";
            case 5:
                return "f";
            case 6:
                return "g";
            case 7:
                return "h";
            case 8:
                return "i";
            case 9:
                return "j";
        }
        // A season outside 0 to 9 gives an empty letter, so the id is just the number, such as "2"
        // for level 19.
        return string.Empty;
    }

    static int GetNumberByLevel(int level)
    {
        return (level + 1) / 10;
    }
}
