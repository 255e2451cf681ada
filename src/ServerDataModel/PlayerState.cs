/*
 * Season holds a paywall level plus levels keyed by index, and Level holds one level's five
 * counters. Both read and write the same key names, so an object written by ToJsonObject reads
 * back into equal values.
 */
using System.Collections.Generic;

namespace ServerDataModel
{
    public class Season
    {
        public Dictionary<int,Level> levels;

        public PaywallLevel paywall_level;
        public const string PAYWALL_LEVEL_KEY = "paywall_level";

        public const string LEVELS_KEY = "levels";

        public Season()
        {
            levels = new Dictionary<int,Level>();
            paywall_level = new PaywallLevel();
        }

        public void ReadFromJson(JsonObject.JSON jsonObject)
        {
            // paywall_level is filled in place from its own object before the levels are read.
            paywall_level.ReadFromJson(jsonObject.ToJSON(PAYWALL_LEVEL_KEY));
            var obj = jsonObject.ToJSON(LEVELS_KEY);

            foreach (var levelPair in obj.fields)
            {
                int levelIndex = 0;
                // Non-numeric keys are skipped; e.g. "7" gives level 7 and "meta" is dropped. Each
                // kept value must be a JSON object, or the cast throws.
                bool success = int.TryParse(levelPair.Key, out levelIndex);
                if (!success) continue;
                var level = new Level();
                level.ReadFromJson((JsonObject.JSON)levelPair.Value);
                // A repeated index such as "2" and "02", or reading into a season that already has
                // that level, makes Add throw.
                levels.Add(levelIndex, level);
            }
        }

        public JsonObject.JSON ToJsonObject()
        {
            var seasonJson = new JsonObject.JSON();
            var levelsJson = new JsonObject.JSON();

            foreach (var levelsPair in levels)
            {
                // Keys are written as decimal strings so that ReadFromJson can parse them back.
                levelsJson.fields.Add(levelsPair.Key.ToString(), levelsPair.Value.ToJsonObject());
            }
            seasonJson.fields.Add(LEVELS_KEY, levelsJson);
            seasonJson.fields.Add(PAYWALL_LEVEL_KEY, paywall_level.ToJsonObject());
            return seasonJson;
        }
    }

	public class Level
    {
        public int attempts;
        private const string ATTEMPTS_KEY = "attempts";

        public int not_finishing;
        private const string NOT_FINISHING_KEY = "not_finishing";

        public int score;
        private const string SCORE_KEY = "score";

        public int stars;
        private const string STARS_KEY = "stars";

        public int wins;
        private const string WINS_KEY = "wins";

        public Level()
        {
        }

        public void ReadFromJson(JsonObject.JSON jsonObject)
        {
            attempts = jsonObject.ToInt(ATTEMPTS_KEY);
            not_finishing = jsonObject.ToInt(NOT_FINISHING_KEY);
            score = jsonObject.ToInt(SCORE_KEY);
            stars = jsonObject.ToInt(STARS_KEY);
            wins = jsonObject.ToInt(WINS_KEY);
        }

        public JsonObject.JSON ToJsonObject()
        {
            var levelJson = new JsonObject.JSON();
            levelJson.fields.Add(ATTEMPTS_KEY, attempts);
            levelJson.fields.Add(NOT_FINISHING_KEY, not_finishing);
            levelJson.fields.Add(SCORE_KEY, score);
            levelJson.fields.Add(STARS_KEY, stars);
            levelJson.fields.Add(WINS_KEY, wins);
            return levelJson;
        }
    }
}
