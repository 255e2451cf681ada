/*
 * Reads one board cell of a level from a JSON object into public fields that describe its tile,
 * super tile, blockers and special pieces. ReadFromJson fills the fields key by key. Counts and
 * flags are read with ToInt or ToBoolean, while the treasure, wall, skull, spinner, blizzard and
 * stone-eater parts are recognized by their key being present in the object's fields. Nested
 * objects carry col and row, which become ItemCoords. A stone eater on the cell triggers the
 * caller's switchUnknownMode callback.
 */
using System;
using System.Collections.Generic;
using Extensions;
using JsonObject;
using UnityEngine;
using Game;
using System.Linq;

namespace LevelLoading
{
    [Serializable]
    public class LevelItem
    {
        const string TILE_KEY = "tile";
        const string SUPERTILE_KEY = "supertile";
        public const string HORIZONTAL = "horizontal";
        public const string VERTICAL = "vertical";
        public const string DOUBLE = "double";
        public const string COLOR = "color";

        public string Tile;
        public string SuperTile;
        /// <summary>
        /// ReadFromJson never writes IsHole, so it keeps this default unless other code changes it.
        /// </summary>
        public bool IsHole = true;
        const string YETI_KEY = "yeti";
        const string BOX_KEY = "box";
        const string ICE_KEY = "ice";

        public int Yeti;
        public int Box;
        public int Ice;
        const string YETI_LAIR_KEY = "lair";
        const string PETARD_MOVES_KEY = "petardMoves";
        const string LOCK_KEY = "lock";
        const string SPIRITMOVES_KEY = "spiritMoves";
        const string SNOW_KEY = "snowball";
        const string SWEET_KEY = "sweet";
		const string WREATH_KEY = "wreath";
        const string GARLAND_KEY = "garland";
        const string GARLAND_INDEX_KEY = "garlandIndex";
        /// <summary>
        /// The blizzard piece is stored under the JSON key snake, and its object may hold prev and
        /// next links.
        /// </summary>
        const string BLIZZARD_KEY = "snake";
        const string BLIZZARD_NEXT_KEY = "next";
        const string BLIZZARD_PREV_KEY = "prev";
        const string BLIZZARD_COLUMN_KEY = "col";
        const string BLIZZARD_ROW_KEY = "row";
        const string STONEEATER_KEY = "absorber";
        const string TREASURE_KEY = "treasure";
        /// <summary>
        /// Holds the same string as BLIZZARD_COLUMN_KEY, and ROW_KEY matches BLIZZARD_ROW_KEY. The
        /// link reader uses COL_KEY and ROW_KEY.
        /// </summary>
        const string COL_KEY = "col";
        const string ROW_KEY = "row";
        const string WALL_KEY = "wall";
        const string WALL_SLOT = "wall_slot";
        const string SKULL_KEY = "skull";
        const string SPINNER_CELL_KEY = "spinnerCell";
        const string BLANK_KEY = "blank";

        public bool IsYetiLair;
        public int PetardTimer;
        public int Lock;
        public int SpiritMoves;
        public bool IsSnow;
        public bool IsWreath;
        public bool IsTreasure;
        public bool IsBlank;
        public bool IsRoundedHole;
        public bool IsGarland;
        public int GarlandIndex;
        public bool IsBlizzard;
        public bool IsStoneEater;

        public ItemCoords TreasureCoords;
        public bool IsWall;
        public string WallType;
        public string WallSlot;
        public bool IsSkull;
        public int Skull;
        public bool IsSpinner;
        public ItemCoords SpinnerCoords;
        /// <summary>
        /// The list is filled by appending, so a second ReadFromJson on the same instance adds the
        /// links again.
        /// </summary>
        public List<BlizzardLinkData> BlizzardLinks = new List<BlizzardLinkData>();
        public List<string> StoneEaterTasks = new List<string>();

        /// <summary>
        /// switchUnknownMode may be null, and it is called once, only when the cell has a
        /// stone-eater key. Fields tied to absent optional keys (treasure and spinner coords, wall
        /// type and slot, skull, garland index) are left as they were, not reset.
        /// </summary>
        public void ReadFromJson(JSON jsonObject, Action switchUnknownMode)
        {
            Tile = jsonObject.ToString(TILE_KEY);
            SuperTile = jsonObject.ToString(SUPERTILE_KEY);
            IsBlank = jsonObject.ToBoolean(BLANK_KEY);
            Yeti = jsonObject.ToInt(YETI_KEY);
            Box = jsonObject.ToInt(BOX_KEY);
            Ice = jsonObject.ToInt(ICE_KEY);
            IsYetiLair = jsonObject.ToBoolean(YETI_LAIR_KEY);
            PetardTimer = jsonObject.ToInt(PETARD_MOVES_KEY);
            Lock = jsonObject.ToInt(LOCK_KEY);
            SpiritMoves = jsonObject.ToInt(SPIRITMOVES_KEY);
            IsSnow = jsonObject.ToBoolean(SNOW_KEY);
            IsWreath = jsonObject.ToBoolean(WREATH_KEY);

            // The presence of the key alone marks a treasure, whatever its value. The value is
            // then read as an object with col and row.
            IsTreasure = jsonObject.fields.ContainsKey(TREASURE_KEY);
            if(IsTreasure)
            {
                JSON treasureJson = jsonObject.ToJSON(TREASURE_KEY);
                TreasureCoords = new ItemCoords(treasureJson.ToInt(COL_KEY), treasureJson.ToInt(ROW_KEY));
            }

            IsWall = jsonObject.fields.ContainsKey(WALL_KEY);
            if (IsWall)
            {
                WallType = jsonObject.ToString(WALL_KEY);
                WallSlot = jsonObject.ToString(WALL_SLOT);
            }
            // Skull uses presence for the flag and the stored number for its count, so a key
            // holding 0 still sets IsSkull.
            IsSkull = jsonObject.fields.ContainsKey(SKULL_KEY);
            if (IsSkull)
            {
                Skull = jsonObject.ToInt(SKULL_KEY);
            }
            IsSpinner = jsonObject.fields.ContainsKey(SPINNER_CELL_KEY);
            if (IsSpinner)
            {
                JSON spinnerJson = jsonObject.ToJSON(SPINNER_CELL_KEY);
                SpinnerCoords = new ItemCoords(spinnerJson.ToInt(COL_KEY), spinnerJson.ToInt(ROW_KEY));
            }

            // Garland is a boolean flag, unlike the presence checks above, and garlandIndex is
            // read only when that flag is true.
            IsGarland = jsonObject.ToBoolean(GARLAND_KEY);
            if (IsGarland)
            {
                GarlandIndex = jsonObject.ToInt(GARLAND_INDEX_KEY);
            }

            if (jsonObject.fields.ContainsKey(BLIZZARD_KEY))
            {
                IsBlizzard = true;
                JSON blizzardJson = jsonObject.ToJSON(BLIZZARD_KEY);
                // Prev is added before next, so when both exist BlizzardLinks[0] is the prev link.
                if (blizzardJson.fields.ContainsKey(BLIZZARD_PREV_KEY))
                { 
                    BlizzardLinks.Add(GetBlizzardLinkData(blizzardJson.ToJSON(BLIZZARD_PREV_KEY), BlizzardLinkType.Prev));
                }
                if (blizzardJson.fields.ContainsKey(BLIZZARD_NEXT_KEY))
                {
                    BlizzardLinks.Add(GetBlizzardLinkData(blizzardJson.ToJSON(BLIZZARD_NEXT_KEY), BlizzardLinkType.Next));
                }
            }

            if (jsonObject.fields.ContainsKey(STONEEATER_KEY))
            {
                IsStoneEater = true;
                // The stone-eater value is read as an array of task strings and replaces any
                // earlier list.
                StoneEaterTasks = jsonObject.ToArray<string>(STONEEATER_KEY).ToList();
                
                if (switchUnknownMode != null)
                {
                    switchUnknownMode();
                }
            }
        }

        /// <summary>
        /// Builds one link from an object with col and row. For example, {col:2,row:5} gives
        /// ItemCoords(2, 5) tagged with the given link type.
        /// </summary>
        private BlizzardLinkData GetBlizzardLinkData(JSON json, BlizzardLinkType linkType)
        {
            return new BlizzardLinkData(linkType, new ItemCoords(json.ToInt(COL_KEY), json.ToInt(ROW_KEY)));
        }
    }
}
