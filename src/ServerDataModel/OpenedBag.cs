using System.Collections.Generic;
using JsonObject;

namespace ServerDataModel
{
    /// <summary>
    /// The opened star bags of one season, keyed by bag number starting at 1, under "bags".
    /// </summary>
    public class OpenedBag
    {
        public Dictionary<int, bool> bags;
        private const string BAGS_KEY = "bags";

        public OpenedBag()
        {
            bags = new Dictionary<int, bool>();
        }

        public void ReadFromJson(JSON jsonObject)
        {
            var obj = jsonObject.ToJSON(BAGS_KEY);

            foreach (var bagPair in obj.fields)
            {
                int bagIndex = 0;
                bool success = int.TryParse(bagPair.Key, out bagIndex);
                // Keys that are not integers are skipped, as in Season.
                if (!success) continue;

                bags.Add(bagIndex, obj.ToBoolean(bagPair.Key));
            }
        }

        public JSON ToJsonObject()
        {
            var json = new JSON();
            var bagsJson = new JSON();

            foreach (var bagPair in bags)
            {
                bagsJson.fields.Add(bagPair.Key.ToString(), bagPair.Value);
            }
            json.fields.Add(BAGS_KEY, bagsJson);
            return json;
        }
    }
}
