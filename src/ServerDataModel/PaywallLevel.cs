using JsonObject;

namespace ServerDataModel
{
    /// <summary>
    /// Whether the season's paywall level is passed.
    /// </summary>
    public class PaywallLevel
    {
        public bool success;
        private const string SUCCESS_KEY = "success";

        public PaywallLevel()
        {
        }

        public void ReadFromJson(JSON jsonObject)
        {
            // Reads only the "success" key, the one ToJsonObject writes.
            success = jsonObject.ToBoolean(SUCCESS_KEY);
        }

        public JSON ToJsonObject()
        {
            var json = new JSON();
            json.fields.Add(SUCCESS_KEY, success);
            return json;
        }
    }
}
