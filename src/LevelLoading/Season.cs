/*
 * Parses one season object: its number from season, its levels from the levels array and a
 * separate paywall level from paywall_level. ReadFromJson builds the full season. ReadCurrentLevel
 * and ReadPaywallLevel parse a single level from a season object without touching this instance's
 * lists.
 */
using System;
using System.Collections.Generic;
using JsonObject;

namespace LevelLoading
{
    [Serializable]
    public class Season
    {
        public int Number { get; private set; }
        public List<Level> levels;
        public Level paywall;

        public Season()
        {
			levels = new List<Level>(53);
        }

        public void ReadFromJson(JSON jsonObject)
        {
            Number = jsonObject.ToInt("season");
            // The levels array must hold at least Constants.MAX_LEVEL_IN_SEASON entries, since
            // each index below that count is read. Any extra entries are ignored.
            JSON[] levelJsons = jsonObject.ToArray<JSON>("levels");
			for (int i = 0; i < Constants.MAX_LEVEL_IN_SEASON; i ++) 
			{
				levels.Add (new Level ());
				levels [i].ReadFromJson (levelJsons [i]);
			}
			paywall = ReadPaywallLevel(jsonObject);
        }

        /// <summary>
        /// Returns null when index is outside the levels array, for example index 5 with 3 entries.
        /// </summary>
        public Level ReadCurrentLevel(JSON jsonObject, int index)
        {
            JSON[] jsons = jsonObject.ToArray<JSON>("levels");
            Level level = null;
            if (index >= 0 && index < jsons.Length)
            {
                level = new Level();
                level.ReadFromJson(jsons[index]);    
            }
            return level;
        }

        public Level ReadPaywallLevel(JSON jsonObject)
        {
            const string PAYWALL_LEVEL_KEY = "paywall_level";
            Level paywall = null;
            JSON paywallJson = jsonObject.ToJSON(PAYWALL_LEVEL_KEY);
            paywall = new Level();
            paywall.ReadFromJson(paywallJson);  
            return paywall;
        }
    }
}
