/*
 * A level target whose SubType names a YetiType; Clone copies YetiType explicitly, so a value
 * changed after construction carries over.
 */
#region Using Directives

using System;

#endregion

public class YetiLevelTarget : LevelTarget
{
    public YetiType YetiType;

    public YetiLevelTarget(TaskType taskType, string subType, int quantity, string key, bool isUnknownMode) : base(taskType, subType, quantity, key, isUnknownMode)
    {
        // Enum.Parse is case-sensitive and throws if subType is not a YetiType member name.
        this.YetiType = (YetiType)Enum.Parse(typeof(YetiType), subType);
    }

    public override LevelTarget Clone()
    {
        var target = new YetiLevelTarget(Type, SubType, Quantity, Key, IsUnknownMode);
        target.YetiType = YetiType;
        return target;
    }
}
