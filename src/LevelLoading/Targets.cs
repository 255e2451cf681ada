/*
 * Turns a level's task object into a list of LevelTarget entries. Each target sits under its own
 * key as an object with a count. ReadFromJson probes a fixed list of keys in a fixed order, so the
 * list follows that order rather than the order in the JSON. Colored variants are probed by
 * joining a prefix with each color name from Constants, and bare color names mean tile targets.
 * Only keys with a positive count produce a target.
 */
using System;
using System.Collections.Generic;
using Extensions;
using JsonObject;
using ServerCommunication;
using UnityEngine;

namespace LevelLoading
{
    [Serializable]
    public class Targets
    {
        const string COUNT_KEY = "count";
        const string YETI_REGULAR_KEY = "yeti_1";
        const string YETI_CHIEF_KEY = "yeti_2";
        const string YETI_KEY = "yeti";
        const string ICE_KEY = "ice";
        const string BIRD_KEY = "bird";
        const string DOWN_ITEM_KEY = "bag";
        const string ELF_KEY = "elf";
        const string DIAMOND_KEY = "diamond";
        const string PETARD_KEY = "petard";
        const string SPIRIT_KEY = "spirit";
        const string COOKIE_KEY = "cookie";
        const string SNOW_KEY = "snowball";
        const string SWEET_KEY = "sweet";
        const string ELFGIRL_KEY = "elf_girl";
        const string WREATH_KEY = "wreath";
        const string GARLAND_KEY = "garland";
        const string BLIZZARD_KEY = "snake";
        const string TREASURE_KEY = "treasure";

        [SerializeField]
        List<LevelTarget> _targets = new List<LevelTarget>();

        public bool IsUnknownMode;

        public List<LevelTarget> GetTargets()
        {
            return _targets;
        }

        /// <summary>
        /// Every call appends to _targets, so reading into the same instance twice duplicates each
        /// target.
        /// </summary>
        public void ReadFromJson(JSON jsonObject)
        {
            ReadColoredTargets(null, jsonObject, TaskType.Tile);
            // yeti_1, yeti_2 and yeti map to regular, chief and any yeti, and each key that is
            // present becomes a separate target.
            ReadTarget(YETI_REGULAR_KEY, jsonObject, TaskType.Yeti, YetiType.Regular.ToString());
            ReadTarget(YETI_CHIEF_KEY, jsonObject, TaskType.Yeti, YetiType.Chief.ToString());
            ReadTarget(YETI_KEY, jsonObject, TaskType.Yeti, YetiType.Any.ToString());
            // The bare key (bird) means any color. The colored pass then adds bird_<color> keys as
            // separate targets, and the same pattern repeats for petard, spirit and elf girl.
            ReadTarget(BIRD_KEY, jsonObject, TaskType.Bird, ItemColor.any.ToString());
            ReadColoredTargets(BIRD_KEY, jsonObject, TaskType.Bird);
            ReadTarget(PETARD_KEY, jsonObject, TaskType.Petard, ItemColor.any.ToString());
            ReadColoredTargets(PETARD_KEY, jsonObject, TaskType.Petard);
            ReadTarget(SPIRIT_KEY, jsonObject, TaskType.Spirit, ItemColor.any.ToString());
            ReadColoredTargets(SPIRIT_KEY, jsonObject, TaskType.Spirit);
            ReadTarget(ELFGIRL_KEY, jsonObject, TaskType.ElfGirl, ItemColor.any.ToString());
            ReadColoredTargets(ELFGIRL_KEY, jsonObject, TaskType.ElfGirl);
            // These kinds have no variants, so subType is null.
            ReadTarget(ELF_KEY, jsonObject, TaskType.Elf, null);
            ReadTarget(WREATH_KEY, jsonObject, TaskType.Wreath, null);
            ReadTarget(DIAMOND_KEY, jsonObject, TaskType.Diamond, null);
            ReadTarget(ICE_KEY, jsonObject, TaskType.Ice, null);
            ReadTarget(DOWN_ITEM_KEY, jsonObject, TaskType.DownItem, null);
            ReadTarget(COOKIE_KEY, jsonObject, TaskType.Cookie, CookieType.Any.ToString());
            // cookie_1, cookie_2 and cookie_3 select the Star, Man and Snowflake subtypes, while
            // plain cookie means any.
            ReadTarget("cookie_1", jsonObject, TaskType.Cookie, CookieType.Star.ToString());
            ReadTarget("cookie_2", jsonObject, TaskType.Cookie, CookieType.Man.ToString());
            ReadTarget("cookie_3", jsonObject, TaskType.Cookie, CookieType.Snowflake.ToString());
            ReadTarget(SNOW_KEY, jsonObject, TaskType.Snow, null);
            ReadTarget(SWEET_KEY, jsonObject, TaskType.Sweet, null);
            ReadTarget(GARLAND_KEY, jsonObject, TaskType.Garland, null);
            ReadTarget(BLIZZARD_KEY, jsonObject, TaskType.Blizzard, null);
            ReadTarget(TREASURE_KEY, jsonObject, TaskType.Treasure, null);
        }

        public void ReadTarget(string key, JSON jsonObject, TaskType taskType, string subType)
        {
            int count = ReadValueForTarget(jsonObject, key);
            // Missing keys and zero or negative counts add nothing.
            if (count > 0)
            {
                _targets.Add(new LevelTarget(taskType, subType, count, key, false));
            }
        }

        public void ReadColoredTargets(string key, JSON jsonObject, TaskType taskType)
        {
            for (int i = 0; i < Constants.COLORS_COUNT; i++)
            {
                string item = Constants.COLOR_NAMES[i];
                // With a prefix the key is prefix_color, so prefix petard and color name c give
                // petard_c. With a null or empty prefix it is the color name alone, which is how
                // tile targets are read.
                string itemKey = !string.IsNullOrEmpty(key) ? string.Format("{0}_{1}", key, item) : item;

                ReadTarget(itemKey, jsonObject, taskType, item.GetItemColor().ToString());
            }
        }

        int ReadValueForTarget(JSON taskRoot, string name)
        {
            // A null lookup yields count 0, so the target is skipped.
            JSON c = taskRoot.ToJSON(name);
            if (c != null)
            {
                return c.ToInt(COUNT_KEY);
            }
            return 0;
        }
    }
}
