/*
 * Base of the server replies; ReadFromJson sets success from the success key, and subclasses call
 * it before reading their own fields.
 */
using JsonObject;

namespace ServerDataModel
{
    public class BaseServerResponse
    {
        public bool success;

        private const string SUCCESS_KEY = "success";

        public BaseServerResponse()
        {
        }

        public virtual void ReadFromJson(JSON jsonObject)
        {
            success = jsonObject.ToBoolean(SUCCESS_KEY);
        }
    }
}
