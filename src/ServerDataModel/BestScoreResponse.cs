/*
 * Best score reply: after the success flag is read, each object in the data array becomes one item
 * holding a friend's ppid and level result.
 */
using System.Collections.Generic;
using JsonObject;

namespace ServerDataModel
{
    public class BestScoreResponse : BaseServerResponse
    {
        public List<BestScoreResponseItem> data;
        public const string DATA_KEY = "data";

        public BestScoreResponse()
        {
            data = new List<BestScoreResponseItem>();
        }

        public override void ReadFromJson(JSON jsonObject)
        {
            base.ReadFromJson(jsonObject);
            var jsonArray = jsonObject.ToArray<JSON>(DATA_KEY);
            // Items are appended, so calling ReadFromJson twice on one instance doubles the list.
            foreach (JSON friend in jsonArray)
            {
                var item = new BestScoreResponseItem();
                item.ReadFromJson(friend);
                data.Add(item);
            }
        }
    }
}
