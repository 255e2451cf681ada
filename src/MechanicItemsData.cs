/*
 * Data records for field mechanics, built by LevelFieldData. Each constructor sets ItemType, which
 * becomes the record's key in its cell's dictionary, so two records of one class cannot share a
 * cell. Most records only copy their constructor arguments. WallData turns a direction string into
 * a WallType and rejects any other string. SkullData turns a raw number into a SkullType.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class YetiData : BaseItemData
{
    public YetiType Type;

    public YetiData(YetiType type)
    {
        ItemType = ItemType.Yeti;
        Type = type;
    }
}

[System.Serializable]
public class LockData : BaseItemData
{
    public int Level;

    public LockData(int level)
    {
        ItemType = ItemType.Lock;
        Level = level;
    }
}

[System.Serializable]
public class SweetData : BaseItemData
{
    public int Level;

    public SweetData(int level)
    {
        ItemType = ItemType.Sweet;
        Level = level;
    }
}

[System.Serializable]
public class PetardData : ColoredItemData
{
    public int Timer;

    public PetardData(ItemColor color, int timer) : base(color, true)
    {
        ItemType = ItemType.Petard;
        Timer = timer;
    }
}

[System.Serializable]
public class SpiritData : ColoredItemData
{
    public int Moves;

    public SpiritData(ItemColor color, int moves) : base(color, false)
    {
        ItemType = ItemType.Spirit;
        Moves = moves;
    }
}

public class StoneEaterData : BaseItemData
{
    /// <summary>
    /// Holds the caller's list object itself, so later changes to that list show up here.
    /// </summary>
    public List<string> Tasks;

    public StoneEaterData(List<string> tasks)
    {
        ItemType = ItemType.StoneEater;
        Tasks = tasks;
    }
}

public class WallData : BaseItemData
{
    public WallType WallType { get; private set; }
    public ItemColor WallSlot { get; private set; } // for color walls

    public WallData(string wallType, ItemColor wallSlot)
    {
        ItemType = ItemType.Wall;
        // Set before the switch, but an invalid wallType still throws and no object is produced.
        WallSlot = wallSlot;

        switch (wallType)
        {
            case "top":
                WallType = WallType.Top;
                break;
            case "bottom":
                WallType = WallType.Bottom;
                break;
            case "right":
                WallType = WallType.Right;
                break;
            case "left":
                WallType = WallType.Left;
                break;
            // A null or unrecognised wallType lands here and throws ArgumentOutOfRangeException.
            default:
                throw new System.ArgumentOutOfRangeException();
        }
    }
}

public class YetiLairData : BaseItemData
{
    public YetiLairData()
    {
        ItemType = ItemType.YetiLair;
    }
}

public class SnowData : BaseItemData
{
    public SnowData()
    {
        ItemType = ItemType.Snow;
    }
}

public class WreathData : BaseItemData
{
    public bool IsTop, IsLeft;
    public int Level;

    /// <summary>
    /// Level defaults to 3, the value LevelFieldData always passes.
    /// </summary>
    public WreathData(bool isTop, bool isLeft, int level = 3)
    {
        IsTop = isTop;
        IsLeft = isLeft;
        Level = level;
        ItemType = ItemType.Wreath;
    }
}

public class TreasureData : BaseItemData
{
    public ItemCoords TreasureCoords { get; private set; }

    public TreasureData(ItemCoords treasureCoords)
    {
        ItemType = ItemType.Treasure;
        TreasureCoords = treasureCoords;
    }
}

public class SkullData : BaseItemData
{
    public SkullType SkullType { get; private set; }

    public SkullData(int skullType)
    {
        ItemType = ItemType.Skull;
        // The number is cast without checking that SkullType defines it.
        SkullType = (SkullType)skullType;
    }
}

public class RoundedHoleData : BaseItemData
{
    public RoundedHoleData()
    {

        ItemType = ItemType.RoundedHole;
    }
}

public class SpinnerCellData : BaseItemData
{
    public ItemCoords SpinnerCoords { get; private set; }

    public SpinnerCellData(ItemCoords spinnerCoords)
    {
        ItemType = ItemType.SpinnerCell;
        SpinnerCoords = spinnerCoords;
    }
}
