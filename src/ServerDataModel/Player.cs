/*
 * Player state from the authentication reply; the override reads only session and skips the base
 * call, so levels_complete and opened_bags stay empty after reading.
 */
using JsonObject;

namespace ServerDataModel
{
    public class Player : BaseLevelsContainer
    {
        private const string LEVELS_COMPLETE_KEY = "levels_complete";
        
        private const string OPENED_BAGS_KEY = "opened_bags";
        private const string SESSION_KEY = "session";

        public long session;

        public Player()
        {
        }

        public override void ReadFromJson(JSON jsonObject)
        {
            session = jsonObject.ToLong(SESSION_KEY);
        }
    }
}
