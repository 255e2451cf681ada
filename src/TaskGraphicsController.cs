/*
 * Builds the lowercase sprite name for a task icon, "task_" plus the type, with a subtype, yeti
 * type or cookie number added where the type uses one. For example, a Tile target with SubType
 * "Red" gives "task_tile_red". Targets in unknown mode always give "task_unknown".
 */
using UnityEngine;

public class TaskGraphicsController : ITaskGraphicsController
{
    public string GetSpriteName(LevelTarget levelTarget)
    {
        TaskType type = levelTarget.IsUnknownMode ? TaskType.Unknown : levelTarget.Type;
        string subType = levelTarget.SubType;
        string spriteName = "task_" + type;
        switch (type)
        {
            case TaskType.Tile:
            case TaskType.Bird:
            case TaskType.Petard:
            case TaskType.Spirit:
            case TaskType.ElfGirl:
                spriteName += $"_{subType}";
                break;
            case TaskType.Ice:
            case TaskType.DownItem:
            case TaskType.Elf:
            case TaskType.Diamond:
            case TaskType.Snow:
            case TaskType.Sweet:
            case TaskType.Wreath:
            case TaskType.Garland:
            case TaskType.Blizzard:
                break;
            case TaskType.Unknown:
                return $"task_unknown";
            case TaskType.Yeti:
                YetiType yetiType = (levelTarget as YetiLevelTarget).YetiType;
                spriteName += $"_{yetiType}";
                break;
            case TaskType.Cookie:
                CookieType cookieType = (levelTarget as CookieLevelTarget).CookieType;
                if (cookieType != CookieType.Any)
                    spriteName += $"_{(int) cookieType}";
                break;
            case TaskType.Treasure:
                // A quantity of exactly 1 picks the singular sprite. Any other quantity, zero
                // included, picks the plural.
                return levelTarget.Quantity == 1 ? "task_treasure" : "task_treasures";
            default:
                Debug.LogError($"No implementation for {type}");
                // Unhandled types log an error and return an empty name.
                spriteName = string.Empty;
                break;
        }

        return spriteName.ToLower();
    }
}
