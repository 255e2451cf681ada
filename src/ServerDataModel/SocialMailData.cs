/*
 * Request mail: get_keys and get_life are arrays of sender ppids, and each ppid is wrapped as an
 * unaccepted item and appended to its list.
 */
using System.Collections.Generic;
using JsonObject;

namespace ServerDataModel
{
    public class SocialMailData
    {
        public List<BaseSocialMailItem> get_keys;
        private const string GET_KEYS = "get_keys";
        
        public List<BaseSocialMailItem> get_life;
        private const string GET_LIFE = "get_life";
        
        public SocialMailData()
        {
            get_keys = new List<BaseSocialMailItem>();
            get_life = new List<BaseSocialMailItem>();
        }

        public virtual void ReadFromJson(JSON jsonObject)
        {
            ReadMailFromArray(jsonObject, GET_KEYS, get_keys);
            ReadMailFromArray(jsonObject, GET_LIFE, get_life);
        }

        /// <summary>
        /// Virtual so that a subclass can parse a richer element shape; ReadFromJson calls
        /// whichever override the runtime type has, for get_keys first and then get_life.
        /// </summary>
        protected virtual void ReadMailFromArray(JSON root,string key,List<BaseSocialMailItem> result)
        {
            var array = root.ToArray<string>(key);
            foreach (string friend in array)
            {
                var item = new BaseSocialMailItem();
                item.accepted = false;
                item.ppid = friend;
                result.Add(item);
            }
        }
    }
}
