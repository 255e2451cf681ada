/*
 * Response mail: each list holds objects with a ppid and an accepted flag, and only entries not
 * yet accepted are kept. This class adds invited_friends, get_boosters and life_gift to the base
 * lists.
 */
using System.Collections.Generic;
using JsonObject;

namespace ServerDataModel
{
    public class ResponseSocialMailData : SocialMailData
    {
        public List<BaseSocialMailItem> invited_friends;
        private const string INVITED_FRIENDS = "invited_friends";

        public List<BaseSocialMailItem> get_boosters;
        private const string GET_BOOSTERS = "get_boosters";

        public List<BaseSocialMailItem> life_gift;
        private const string LIFE_GIFT = "life_gift";

        public ResponseSocialMailData()
        {
            invited_friends = new List<BaseSocialMailItem>();
            get_boosters = new List<BaseSocialMailItem>();
            life_gift = new List<BaseSocialMailItem>();
        }

        /// <summary>
        /// Overrides the string-list form; because the base ReadFromJson calls this virtual method,
        /// get_keys and get_life are also read as objects here.
        /// </summary>
        protected override void ReadMailFromArray(JSON root,string key,List<BaseSocialMailItem> result)
        {
            JSON[] array = root.ToArray<JSON>(key);
            
            foreach (var itemJson in array)
            {
                var item = new BaseSocialMailItem();
                item.ReadFromJson(itemJson);
                // For example, entries with accepted true and false for two senders leave only the
                // second one in the list.
                if (!item.accepted)
                {
                    result.Add(item);    
                }
            }
        }

        public override void ReadFromJson(JSON jsonObject)
        {
            base.ReadFromJson(jsonObject);
            
            ReadMailFromArray(jsonObject, INVITED_FRIENDS, invited_friends);
            ReadMailFromArray(jsonObject, GET_BOOSTERS, get_boosters);
            ReadMailFromArray(jsonObject, LIFE_GIFT, life_gift);
        }
    }
}
