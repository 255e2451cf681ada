/*
 * One mail entry: a sender ppid and whether it was accepted, read from an object's accepted and
 * ppid keys.
 */
using JsonObject;

namespace ServerDataModel
{
    public class BaseSocialMailItem
    {
        public bool accepted;
        public string ppid;

        private const string ACCEPTED_KEY = "accepted";
        private const string PPID_KEY = "ppid";

        public BaseSocialMailItem()
        {
        }

        public void ReadFromJson(JSON jsonObject)
        {
            accepted = jsonObject.ToBoolean(ACCEPTED_KEY);
            ppid = jsonObject.ToString(PPID_KEY);
        }
    }
}
