/*
 * Authentication reply: the base reads the success flag, then the data object, whose player entry
 * carries the session id.
 */
namespace ServerDataModel
{
    public class AuthResponse : BaseServerResponse
    {
        public AuthResponseData data;

        private const string  DATA_KEY = "data";

        public AuthResponse()
        {
            data = new AuthResponseData();
        }

        public override void ReadFromJson(JsonObject.JSON jsonObject)
        {
            base.ReadFromJson(jsonObject);
            data.ReadFromJson(jsonObject.ToJSON(DATA_KEY));
        }
    }
}
