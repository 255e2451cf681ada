/*
 * Holds a season and level pair; ToString gives, for example, "season: 2, level: 5".
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class OpenedLevelData
{
    public int OpenedSeason;
    public int OpenedLevel;

    public OpenedLevelData()
    {
    }
    public override string ToString()
    {
        return string.Format("season: {0}, level: {1}", OpenedSeason, OpenedLevel);
    }
}
