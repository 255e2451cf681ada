/*
 * Copies a level's score thresholds and move limit, and turns its targets into LevelTarget
 * objects. The subclass is picked by task type, so the subtype gets parsed into a yeti, cookie or
 * color value.
 */
#region Using Directives

using System.Collections.Generic;

using LevelLoading;
using UnityEngine;

#endregion

public class TaskData
{
    public int Bronze;
    public int Silver;
    public int Gold;

    public int Moves;

    public List<LevelTarget> Targets = new List<LevelTarget>();

    public TaskData() { }

    public void Read(Level level)
    {
        Bronze = level.bronze;
        Silver = level.silver;
        Gold = level.gold;
        Moves = level.moves;

        // Appends without clearing Targets, so calling Read twice duplicates every target; every
        // target shares the level's single IsUnknownMode value.
        foreach (var target in level.targets.GetTargets())
        {
            switch (target.Type)
            {
                case TaskType.Yeti:
                    // The subclass constructors parse SubType with Enum.Parse, so a subtype that
                    // is not a valid member name makes Read throw.
                    Targets.Add(new YetiLevelTarget(target.Type, target.SubType, target.Quantity, target.Key, level.targets.IsUnknownMode));
                    break;
                case TaskType.Cookie:
                    Targets.Add(new CookieLevelTarget(target.Type, target.SubType, target.Quantity, target.Key, level.targets.IsUnknownMode));
                    break;
                case TaskType.Tile:
                case TaskType.Bird:
                case TaskType.Petard:
                case TaskType.Spirit:
                case TaskType.ElfGirl:
                    Targets.Add(new ColoredLevelTarget(target.Type, target.SubType, target.Quantity, target.Key, level.targets.IsUnknownMode));
                    break;

                default:
                    // Other task types keep SubType as a plain string.
                    Targets.Add(new LevelTarget(target.Type, target.SubType, target.Quantity, target.Key, level.targets.IsUnknownMode));
                    break;
            }
        }

    }

    public bool ContainsTarget(TaskType type)
    {
        // Linear scan that returns true at the first target of the given type.
        foreach (var target in Targets)
        {
            if (target.Type  == type)
            {
                return true;
            }
        }

        return false;
    }
}
