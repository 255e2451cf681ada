/*
 * Error reply: the success flag, plus an error object holding a message and a numeric id taken
 * from the error_id key.
 */
using JsonObject;

namespace ServerDataModel
{
    public class ErrorResponse : BaseServerResponse
    {
        public ErrorData error;
        private const string ERROR_KEY = "error";

        public ErrorResponse()
        {
            error = new ErrorData();
        }

        public override void ReadFromJson(JSON jsonObject)
        {
            base.ReadFromJson(jsonObject);
            error.ReadFromJson(jsonObject.ToJSON(ERROR_KEY));
        }
    }

    public class ErrorData
    {
        public string message;
        public int id;
        
        private const string MESSAGE_KEY = "message";
        private const string ID_KEY = "error_id";

        public ErrorData()
        {
        }

        public void ReadFromJson(JSON jsonObject)
        {
            message = jsonObject.ToString(MESSAGE_KEY);
            id = jsonObject.ToInt(ID_KEY);
        }

        /// <summary>
        /// True only when both parts are blank; e.g. id 5 with no message is not empty, and neither
        /// is a message with id 0.
        /// </summary>
        public bool IsEmpty()
        {
            return string.IsNullOrEmpty(message) && id == 0;
        }
    }
}
