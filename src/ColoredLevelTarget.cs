/*
 * A level target whose SubType names an ItemColor, parsed once in the constructor; Clone copies
 * Color explicitly, so a value changed after construction carries over.
 */
#region Using Directives

using System;

#endregion

public class ColoredLevelTarget : LevelTarget
{
    public ItemColor Color;
    
    public ColoredLevelTarget(TaskType taskType, string subType, int quantity, string key, bool isUnknownMode) : base(taskType, subType, quantity, key, isUnknownMode)
    {
        // Enum.Parse is case-sensitive and throws if subType is not an ItemColor member name.
        this.Color = (ItemColor)Enum.Parse(typeof(ItemColor), subType);
    }

    public override LevelTarget Clone()
    {
        var target = new ColoredLevelTarget(Type, SubType, Quantity, Key, IsUnknownMode);
        target.Color = Color;
        return target;
    }
}
