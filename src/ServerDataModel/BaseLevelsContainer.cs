/*
 * Keeps per-season level progress and opened bags in dictionaries keyed by index. In JSON each
 * dictionary is an object whose keys are the indexes as decimal strings. ReadFromJson parses those
 * keys back and ToJsonObject writes them out, so a container round-trips through the same keys.
 */
using System.Collections.Generic;
using JsonObject;

namespace ServerDataModel
{
    public class BaseLevelsContainer
    {
        public Dictionary<int, Season> levels_complete;

        private const string LEVELS_COMPLETE_KEY = "levels_complete";
        
        public Dictionary<int, OpenedBag> opened_bags;
        private const string OPENED_BAGS_KEY = "opened_bags";

        public BaseLevelsContainer()
        {
            levels_complete = new Dictionary<int, Season>();
            opened_bags = new Dictionary<int, OpenedBag>();
        }

        public virtual void ReadFromJson(JSON jsonObject)
        {
            var levelsCompleteJson = jsonObject.ToJSON(LEVELS_COMPLETE_KEY);
            
            // Keys that do not parse as an int are skipped; e.g. "3" becomes season 3, while
            // "total" is ignored.
            foreach (var seasonPair in levelsCompleteJson.fields)
            {
                int seasonIndex = 0;
                bool success = int.TryParse(seasonPair.Key, out seasonIndex);
                if (!success) continue;
                
                var season = new Season();
                // The cast needs every value to be a JSON object; any other value throws
                // InvalidCastException.
                season.ReadFromJson((JSON)seasonPair.Value);

                // Add throws on a repeated index, e.g. when keys "1" and "01" both parse to 1.
                // Reading into a container that already holds that season also throws, since
                // nothing clears the dictionaries first.
                levels_complete.Add(seasonIndex,season);
            }

            {
                var openedBagsJson = jsonObject.ToJSON(OPENED_BAGS_KEY);
                foreach (var bagPair in openedBagsJson.fields)
                {
                    int bagIndex = 0;
                    bool success = int.TryParse(bagPair.Key, out bagIndex);
                    if (!success) continue;
                    
                    var element = new OpenedBag();
                    element.ReadFromJson((JSON)bagPair.Value);
                    opened_bags.Add(bagIndex,element);
                }
            }
        }
        
        public virtual JSON ToJsonObject()
        {
            var json = new JSON();

            var levelsCompleteJson = new JSON();
            foreach (var levelsCompletePair in levels_complete)
            {
                var seasonJson = levelsCompletePair.Value.ToJsonObject();
                // The key is written in decimal form, which ReadFromJson parses back.
                levelsCompleteJson.fields.Add(levelsCompletePair.Key.ToString(), seasonJson);
            }
            json.fields.Add(LEVELS_COMPLETE_KEY, levelsCompleteJson);

            var openedBagsJson = new JSON();
            foreach (var openedBagPair in opened_bags)
            {
                openedBagsJson.fields.Add(openedBagPair.Key.ToString(), openedBagPair.Value.ToJsonObject());
            }
            json.fields.Add(OPENED_BAGS_KEY, openedBagsJson);
            return json;
        }
    }
}
