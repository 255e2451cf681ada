/*
 * Holds one line of background cell objects; Serializable lets Unity store it.
 */
using System;
using UnityEngine;

[Serializable]
public class BackgroundCellLine
{
    public GameObject[] Item;
}
