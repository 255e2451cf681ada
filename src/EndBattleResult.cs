/*
 * Result of a finished battle; BagOpened starts at -1, and every other field starts at its
 * default.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class EndBattleResult
{
    public bool LastLevelInSeason;
    public bool IsFirstWin;
    public int BagOpened;
    public bool ItemFound;
    public LevelEndData levelWinData;

    public EndBattleResult()
    {
        BagOpened = -1;
    }
}
