/*
 * Serializable ice item data with a level set at construction.
 */
using System;

[Serializable]
public class IceData : BaseItemData
{
    public int Level;

    public IceData(int level)
    {
        ItemType = ItemType.Ice;
        Level = level;
    }
}
