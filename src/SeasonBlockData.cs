/*
 * Plain holder for a coin count and a star count, with no behavior.
 */
using UnityEngine;

public class SeasonBlockData
{
    public int Coins;
    public int Stars;
}
