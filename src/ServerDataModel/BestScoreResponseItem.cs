/*
 * One friend's best score: the level counters from the data object and the ppid they belong to.
 */
using JsonObject;

namespace ServerDataModel
{
    public class BestScoreResponseItem
    {
        public Level data;
        public string ppid;

        public const string DATA_KEY = "data";
        public const string PPID_KEY = "ppid";

        public BestScoreResponseItem()
        {
            data = new Level();
        }

        public void ReadFromJson(JSON json)
        {
            data.ReadFromJson(json.ToJSON(DATA_KEY));
            ppid = json.ToString(PPID_KEY);
        }
    }
}
