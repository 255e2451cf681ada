/*
 * Serializable box item data with a level value set at construction.
 */
using System;

[Serializable]
public class BoxData : BaseItemData
{
    public int Level;

    public BoxData(int level)
    {
        ItemType = ItemType.Box;
        Level = level;
    }
}
