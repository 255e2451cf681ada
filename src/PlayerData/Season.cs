using System.Linq;
using JsonObject;

namespace PlayerData
{
    /// <summary>
    /// The saved progress of one season: 20 levels, the paywall level and 3 star bags. The
    /// constructor creates every part, so a new season reads as untouched.
    /// </summary>
    public class Season
    {
        public const int LEVELS_COUNT = 20;
        public const int BAGS_COUNT = 3;

        public Level[] Levels;
        public PaywallLevel PaywallLevel;
        public bool[] OpenedBags;

        private const string LEVELS_KEY = "Levels";
        private const string PAYWALL_LEVEL_KEY = "PaywallLevel";
        private const string OPENED_BAGS_KEY = "OpenedBags";

        public Season()
        {
            Levels = new Level[LEVELS_COUNT];
            for (int i = 0; i < Levels.Length; i++)
            {
                Levels[i] = new Level();
            }

            PaywallLevel = new PaywallLevel();
            OpenedBags = new bool[BAGS_COUNT];
        }

        /// <summary>
        /// Entries beyond the saved ones keep their defaults, and extra saved entries are ignored,
        /// so the array sizes never change.
        /// </summary>
        public void ReadFromJson(JSON jsonObject)
        {
            JSON[] levels = jsonObject.ToArray<JSON>(LEVELS_KEY);
            for (int i = 0; i < levels.Length && i < Levels.Length; i++)
            {
                Levels[i].ReadFromJson(levels[i]);
            }

            PaywallLevel.ReadFromJson(jsonObject.ToJSON(PAYWALL_LEVEL_KEY));

            bool[] bags = jsonObject.ToArray<bool>(OPENED_BAGS_KEY);
            for (int i = 0; i < bags.Length && i < OpenedBags.Length; i++)
            {
                OpenedBags[i] = bags[i];
            }
        }

        public JSON ToJsonObject()
        {
            JSON jsonObject = new JSON();
            jsonObject.fields.Add(LEVELS_KEY, Levels.Select(l => l.ToJsonObject()).ToArray());
            jsonObject.fields.Add(PAYWALL_LEVEL_KEY, PaywallLevel.ToJsonObject());
            jsonObject.fields.Add(OPENED_BAGS_KEY, OpenedBags);
            return jsonObject;
        }
    }

    /// <summary>
    /// One level's local record. Win counts the wins, and NormalAttempts the lives spent on it.
    /// </summary>
    public class Level
    {
        public int Score;
        public int Stars;
        public int Win;
        public int NormalAttempts;

        private const string SCORE_KEY = "Score";
        private const string STARS_KEY = "Stars";
        private const string WIN_KEY = "Win";
        private const string NORMAL_ATTEMPTS_KEY = "NormalAttempts";

        /// <summary>
        /// True while nothing at all is recorded for the level.
        /// </summary>
        public bool IsEmpty()
        {
            return Score == 0 && Stars == 0 && Win == 0 && NormalAttempts == 0;
        }

        public void ReadFromJson(JSON jsonObject)
        {
            Score = jsonObject.ToInt(SCORE_KEY);
            Stars = jsonObject.ToInt(STARS_KEY);
            Win = jsonObject.ToInt(WIN_KEY);
            NormalAttempts = jsonObject.ToInt(NORMAL_ATTEMPTS_KEY);
        }

        public JSON ToJsonObject()
        {
            JSON jsonObject = new JSON();
            jsonObject.fields.Add(SCORE_KEY, Score);
            jsonObject.fields.Add(STARS_KEY, Stars);
            jsonObject.fields.Add(WIN_KEY, Win);
            jsonObject.fields.Add(NORMAL_ATTEMPTS_KEY, NormalAttempts);
            return jsonObject;
        }
    }

    /// <summary>
    /// Win opens the next season. AttemptDate is the last lost or started attempt in
    /// "yyyy.MM.dd HH:mm:ss", or empty when there was none.
    /// </summary>
    public class PaywallLevel
    {
        public bool Win;
        public string AttemptDate;

        private const string WIN_KEY = "Win";
        private const string ATTEMPT_DATE_KEY = "AttemptDate";

        public PaywallLevel()
        {
            AttemptDate = string.Empty;
        }

        public void ReadFromJson(JSON jsonObject)
        {
            Win = jsonObject.ToBoolean(WIN_KEY);
            AttemptDate = jsonObject.ToString(ATTEMPT_DATE_KEY);
        }

        public JSON ToJsonObject()
        {
            JSON jsonObject = new JSON();
            jsonObject.fields.Add(WIN_KEY, Win);
            jsonObject.fields.Add(ATTEMPT_DATE_KEY, AttemptDate);
            return jsonObject;
        }
    }
}
