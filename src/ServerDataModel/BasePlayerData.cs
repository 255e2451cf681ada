/*
 * Extends the level and bag data with the player's social state: request and response mail lists,
 * ids already sent, per-key countdown times and post counters. All of these are read from one
 * player JSON object after the base fields.
 */
using System;
using System.Collections.Generic;
using JsonObject;
using ServerDataModel;

namespace ServerDataModel
{
    public class BasePlayerData : BaseLevelsContainer
    {
        public SocialMailData requests;
        private const string REQUESTS = "requests";
        public ResponseSocialMailData responses;
        private const string RESPONSES = "responses";
        public List<string> already_sent_keys;
        private const string ALREADY_SENT_KEYS = "already_sent_keys";
        
        public Dictionary<string, DateTime> countdown_requested_lives;
        public PostsData posts;
        private const string COUNTDOWN_REQUESTED_LIVES = "countdown_sent_lives";
        private const string POSTS_KEY = "posts";
        private const string MOBILE_TOYS = "mobileToys";

        public BasePlayerData()
        {
            requests = new SocialMailData();
            responses = new ResponseSocialMailData();
            already_sent_keys = new List<string>();

            countdown_requested_lives = new Dictionary<string, DateTime>();

            posts = new PostsData();
        }

        public override void ReadFromJson(JSON jsonObject)
        {
            base.ReadFromJson(jsonObject);

            requests.ReadFromJson(jsonObject.ToJSON(REQUESTS));
            responses.ReadFromJson(jsonObject.ToJSON(RESPONSES));
            // Entries are appended, so reading into an instance that is already filled duplicates
            // them.
            var keys = jsonObject.ToArray<string>(ALREADY_SENT_KEYS);

            foreach (string key in keys)
            {
                already_sent_keys.Add(key);
            }

            // Read from the countdown_sent_lives key; the step is skipped entirely when the key is
            // missing or its value is not a JSON object.
            if (jsonObject.fields.ContainsKey(COUNTDOWN_REQUESTED_LIVES))
            {
                var lives = jsonObject.fields[COUNTDOWN_REQUESTED_LIVES];
                if (lives is JSON)
                {
                    var liveJson = lives as JSON;
                    foreach (var pair in liveJson.fields)
                    {
                        long seconds = 0;
                        // Each value is turned into text and parsed as whole Unix seconds before
                        // SyncResponse.UnixTimeStampToDateTime converts it; values that fail to
                        // parse, such as a fractional "12.5", are dropped rather than stored.
                        if (long.TryParse(pair.Value.ToString(), out seconds))
                        {
                            countdown_requested_lives.Add(pair.Key,
                                SyncResponse.UnixTimeStampToDateTime(seconds));
                        }
                    }
                }
            }

            posts.ReadFromJson(jsonObject.ToJSON(POSTS_KEY));
        }


    }
}
