/*
 * Plain holder for a level's outcome: win flag, level identifiers, score counters, stars and two
 * task numbers.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class LevelEndData
{
    public bool IsWin;
    public int LevelNumber;
    public int Season;
    public LevelType Type;
    public int Points;
    public int Moves;
    public int Time;
    public int Stars;
    public int Task1Number;
    public int Task2Number;

    public LevelEndData()
    {
    }
}
