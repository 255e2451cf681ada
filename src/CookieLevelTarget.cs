/*
 * A level target whose SubType names a CookieType, parsed in the constructor; Clone copies
 * CookieType explicitly, so a value changed after construction carries over.
 */
#region Using Directives

using System;

#endregion

public class CookieLevelTarget : LevelTarget
{
    public CookieType CookieType;

    public CookieLevelTarget(TaskType taskType, string subType, int quantity, string key, bool isUnknownMode) : base(taskType, subType, quantity, key, isUnknownMode)
    {
        // Enum.Parse is case-sensitive and throws if subType is not a CookieType member name.
        this.CookieType = (CookieType)Enum.Parse(typeof(CookieType), subType);
    }

    public override LevelTarget Clone()
    {
        var target = new CookieLevelTarget(Type, SubType, Quantity, Key, IsUnknownMode);
        target.CookieType = this.CookieType;
        return target;
    }
}
