// The game server: one POST endpoint whose JSON body names a "method" (shared/notes/server-social-pay.md section 0).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace StandInServer
{
    /// <summary>
    /// Envelope {"method","ppid","session"(authorised messages),"params"}. Replies {"success":true,...} or
    /// {"success":false,"error":{"error_id":N,"message":..}}, always with HTTP 200 (the client turns any other status
    /// into "server-error"). error_id: 1 bad message or unknown method, 2 unknown session (the client signs in again
    /// and replays), 3 missing or wrong params, 4 nothing to accept. Sessions live in memory only, so a restarted
    /// server answers 2 and the client signs in again.
    /// </summary>
    public class GameServer
    {
        const int ERROR_BAD_MESSAGE = 1;
        const int ERROR_SESSION = 2;
        const int ERROR_PARAMS = 3;
        const int ERROR_NOTHING_TO_ACCEPT = 4;

        /// <summary>A friend asked for a life can be asked again after this long.</summary>
        const long LIFE_REQUEST_COUNTDOWN = 24 * 3600;

        static readonly string[] LevelFields = { "attempts", "not_finishing", "score", "stars", "wins" };
        static readonly string[] RequestKinds = { "get_keys", "get_life" };
        static readonly string[] ResponseKinds = { "get_keys", "get_life", "invited_friends", "get_boosters", "life_gift" };

        readonly State _state;
        readonly Users _users;
        readonly string _seasonsPath;
        readonly Dictionary<long, string> _sessions = new Dictionary<long, string>();
        readonly Random _random = new Random();

        public GameServer(State state, Users users, string seasonsPath)
        {
            _state = state;
            _users = users;
            _seasonsPath = seasonsPath;
            string error = CheckSeasons();
            if (error != null) Console.Error.WriteLine("seasons file " + seasonsPath + ": " + error);
        }

        public Reply Handle(string body)
        {
            JsonObject msg;
            try { msg = JsonNode.Parse(body) as JsonObject; }
            catch (JsonException) { msg = null; }
            if (msg == null) return Error(ERROR_BAD_MESSAGE, "the body is not a JSON object");

            string method = J.Str(msg["method"]);
            var p = msg["params"] as JsonObject ?? new JsonObject();
            lock (_state.Lock)
            {
                switch (method)
                {
                    case "authentication/start": return Authenticate(msg, p);
                    case "data/seasons_hash": return SeasonsHash();
                    case "data/seasons": return Seasons();
                    case "player/sync":
                    case "user_events/post":
                    case "user_events/gift_life_friends_today":
                    case "user_events/request_accept":
                    case "user_events/response_accept":
                    case "friends/get_best_friends":
                        break;
                    default:
                        return Error(ERROR_BAD_MESSAGE, "unknown method " + (method ?? "(none)"));
                }

                long session = J.Long(msg["session"]);
                string ppid;
                string claimed = J.Str(msg["ppid"]);
                if (session == 0 || !_sessions.TryGetValue(session, out ppid) || (!string.IsNullOrEmpty(claimed) && claimed != ppid))
                    return Error(ERROR_SESSION, "session not found");
                JsonObject player = Player(ppid, null);

                switch (method)
                {
                    case "player/sync": return Sync(session, ppid, player, p);
                    case "user_events/post": return Post(session, ppid, player, p, J.Str(p["name"]), p["params"]);
                    case "user_events/gift_life_friends_today": return Post(session, ppid, player, p, "life_gift", p["ppids"]);
                    case "user_events/request_accept": return AcceptRequest(session, ppid, player, p);
                    case "user_events/response_accept": return AcceptResponse(session, ppid, player, p);
                    default: return BestFriends(ppid, player, p);
                }
            }
        }

        // ---------------- sign-in ----------------

        Reply Authenticate(JsonObject msg, JsonObject p)
        {
            string ppid = J.Str(p["ppid"]);
            if (string.IsNullOrEmpty(ppid)) ppid = J.Str(msg["ppid"]);
            if (string.IsNullOrEmpty(ppid)) return Error(ERROR_PARAMS, "no ppid");

            string type = J.Str(p["type"]);
            JsonObject player = Player(ppid, type);
            if (!string.IsNullOrEmpty(type)) player["type"] = type;
            player["first_name"] = J.Str(p["first_name"]);
            player["last_name"] = J.Str(p["last_name"]);
            player["sex"] = J.Long(p["sex"]);
            player["mobile_platform"] = J.Str(p["mobile_platform"]);
            player["friends"] = J.ToArray(J.Strings(p["friends"]).Distinct());
            player["signed_in"] = Now();
            _state.Save();

            long session;
            do { session = 1 + (long)(_random.NextDouble() * (1L << 52)); } while (_sessions.ContainsKey(session));
            _sessions[session] = ppid;
            return Ok(session, null);
        }

        // ---------------- progress ----------------

        Reply Sync(long session, string ppid, JsonObject player, JsonObject p)
        {
            MergeLevels(J.Obj(player, "levels_complete"), p["levels_complete"] as JsonObject);
            MergeBags(J.Obj(player, "opened_bags"), p["opened_bags"] as JsonObject);
            player["synced"] = Now();
            _state.Save();

            long now = Now();
            var sync = new JsonObject
            {
                ["levels_complete"] = J.Obj(player, "levels_complete").DeepClone(),
                ["opened_bags"] = J.Obj(player, "opened_bags").DeepClone(),
            };
            var requests = new JsonObject();
            foreach (string kind in RequestKinds) requests[kind] = J.ToArray(J.Strings(J.Obj(player, "requests")[kind]));
            sync["requests"] = requests;
            var responses = new JsonObject();
            foreach (string kind in ResponseKinds)
            {
                var list = new JsonArray();
                foreach (JsonNode n in J.Arr(J.Obj(player, "responses"), kind))
                    list.Add(new JsonObject { ["ppid"] = J.Str(n["ppid"]), ["accepted"] = J.Bool(n["accepted"]) });
                responses[kind] = list;
            }
            sync["responses"] = responses;
            sync["already_sent_keys"] = J.ToArray(J.Strings(player["already_sent_keys"]));
            var countdown = new JsonObject();
            foreach (var pair in J.Obj(player, "countdown_sent_lives"))
                if (J.Long(pair.Value) > now) countdown[pair.Key] = J.Long(pair.Value);
            sync["countdown_sent_lives"] = countdown;
            // "posts": how many posts of each kind the player sent in the last 24 hours.
            int lifePosts = J.Arr(player, "post_log").Count(n => J.Str(n["name"]) == "get_life" && J.Long(n["time"]) > now - 24 * 3600);
            sync["posts"] = new JsonObject { ["get_life"] = lifePosts };

            var extra = new JsonObject { ["sync"] = sync, ["server_time"] = now };
            return Ok(session, extra);
        }

        /// <summary>Each level keeps the higher value of every field; a passed paywall stays passed.</summary>
        static void MergeLevels(JsonObject stored, JsonObject incoming)
        {
            if (incoming == null) return;
            foreach (var seasonPair in incoming)
            {
                int seasonIndex;
                var season = seasonPair.Value as JsonObject;
                if (!int.TryParse(seasonPair.Key, out seasonIndex) || seasonIndex < 0 || season == null) continue;
                JsonObject storedSeason = J.Obj(stored, seasonIndex.ToString());
                JsonObject storedLevels = J.Obj(storedSeason, "levels");
                var levels = season["levels"] as JsonObject;
                if (levels != null)
                    foreach (var levelPair in levels)
                    {
                        int levelIndex;
                        var level = levelPair.Value as JsonObject;
                        if (!int.TryParse(levelPair.Key, out levelIndex) || levelIndex < 0 || level == null) continue;
                        JsonObject storedLevel = J.Obj(storedLevels, levelIndex.ToString());
                        foreach (string field in LevelFields)
                            storedLevel[field] = Math.Max(J.Long(storedLevel[field]), J.Long(level[field]));
                    }
                JsonObject paywall = J.Obj(storedSeason, "paywall_level");
                paywall["success"] = J.Bool(paywall["success"]) || J.Bool((season["paywall_level"] as JsonObject)?["success"]);
            }
        }

        /// <summary>An opened bag stays open.</summary>
        static void MergeBags(JsonObject stored, JsonObject incoming)
        {
            if (incoming == null) return;
            foreach (var seasonPair in incoming)
            {
                int seasonIndex;
                var bags = (seasonPair.Value as JsonObject)?["bags"] as JsonObject;
                if (!int.TryParse(seasonPair.Key, out seasonIndex) || seasonIndex < 0 || bags == null) continue;
                JsonObject storedBags = J.Obj(J.Obj(stored, seasonIndex.ToString()), "bags");
                foreach (var bag in bags)
                {
                    int bagIndex;
                    if (!int.TryParse(bag.Key, out bagIndex)) continue;
                    storedBags[bagIndex.ToString()] = J.Bool(storedBags[bagIndex.ToString()]) || J.Bool(bag.Value);
                }
            }
        }

        // ---------------- lives between friends ----------------

        /// <summary>
        /// get_life: each friend gets a request from the sender (their requests.get_life) and is not offered again
        /// for 24 hours (the sender's countdown_sent_lives). life_gift: each friend gets a life (responses.life_gift).
        /// </summary>
        Reply Post(long session, string ppid, JsonObject player, JsonObject p, string name, JsonNode friendsNode)
        {
            string sender = J.Str(p["ppid"]);
            if (string.IsNullOrEmpty(sender)) sender = ppid;
            List<string> friends = J.Strings(friendsNode).Distinct().Where(f => f != sender).ToList();
            if (name != "get_life" && name != "get_keys" && name != "life_gift") return Error(ERROR_PARAMS, "unknown post name " + (name ?? "(none)"));

            long now = Now();
            foreach (string friend in friends)
            {
                JsonObject other = Player(friend, null);
                if (name == "life_gift")
                {
                    J.Arr(J.Obj(other, "responses"), "life_gift").Add(new JsonObject { ["ppid"] = sender, ["accepted"] = false, ["time"] = now });
                }
                else
                {
                    JsonArray list = J.Arr(J.Obj(other, "requests"), name);
                    if (!J.Strings(list).Contains(sender)) list.Add(sender);
                    if (name == "get_life") J.Obj(player, "countdown_sent_lives")[friend] = now + LIFE_REQUEST_COUNTDOWN;
                    if (name == "get_keys")
                    {
                        JsonArray sent = J.Arr(player, "already_sent_keys");
                        if (!J.Strings(sent).Contains(friend)) sent.Add(friend);
                    }
                }
            }
            J.Arr(player, "post_log").Add(new JsonObject { ["name"] = name, ["to"] = J.ToArray(friends), ["time"] = now });
            _state.Save();
            return Ok(session, null);
        }

        /// <summary>
        /// The player answers friends' requests of a category: they leave the player's requests and each friend gets
        /// a response from the player (for get_life: a life).
        /// </summary>
        Reply AcceptRequest(long session, string ppid, JsonObject player, JsonObject p)
        {
            string category = J.Str(p["category"]);
            if (string.IsNullOrEmpty(category)) return Error(ERROR_PARAMS, "no category");
            List<string> friends = J.Strings(p["friends"]).Distinct().ToList();
            JsonArray pending = J.Arr(J.Obj(player, "requests"), category);
            long now = Now();
            foreach (string friend in friends)
            {
                RemoveString(pending, friend);
                if (friend == ppid) continue;
                J.Arr(J.Obj(Player(friend, null), "responses"), category).Add(new JsonObject { ["ppid"] = ppid, ["accepted"] = false, ["time"] = now });
            }
            _state.Save();
            return Ok(session, null);
        }

        /// <summary>The player takes friends' responses of a category; error 4 when none of them is waiting.</summary>
        Reply AcceptResponse(long session, string ppid, JsonObject player, JsonObject p)
        {
            string category = J.Str(p["category"]);
            if (string.IsNullOrEmpty(category)) return Error(ERROR_PARAMS, "no category");
            List<string> friends = J.Strings(p["friends"]);
            int taken = 0;
            foreach (string friend in friends)
                foreach (JsonNode n in J.Arr(J.Obj(player, "responses"), category))
                    if (J.Str(n["ppid"]) == friend && !J.Bool(n["accepted"]))
                    {
                        n["accepted"] = true;
                        taken++;
                        break;
                    }
            if (taken == 0) return Error(ERROR_NOTHING_TO_ACCEPT, "no waiting " + category + " from these friends");
            _state.Save();
            return Ok(session, null);
        }

        static void RemoveString(JsonArray list, string value)
        {
            for (int i = list.Count - 1; i >= 0; i--)
                if (J.Str(list[i]) == value) list.RemoveAt(i);
        }

        // ---------------- friends' scores ----------------

        /// <summary>
        /// {"success":true,"data":[{"ppid","data":{level stats}}]}: the player's friends (the app friends sent at sign-in
        /// and the friends in users.json) who have a result on that level, best score first. The player is not listed.
        /// </summary>
        Reply BestFriends(string ppid, JsonObject player, JsonObject p)
        {
            if (p["level"] == null || p["season"] == null) return Error(ERROR_PARAMS, "level and season are needed");
            string level = J.Long(p["level"]).ToString();
            string season = J.Long(p["season"]).ToString();

            var friends = new List<string>(J.Strings(player["friends"]));
            User user = _users.Find(J.Str(player["type"]) ?? "", ppid) ?? _users.Find(ppid);
            if (user != null) friends.AddRange(user.Friends);

            var items = new List<JsonObject>();
            foreach (string friend in friends.Distinct())
            {
                if (friend == ppid) continue;
                if (!_state.Players.ContainsKey(friend) && _users.Find(friend) == null) continue;
                JsonObject record = Player(friend, null);
                var stats = ((record["levels_complete"] as JsonObject)?[season] as JsonObject)?["levels"]?[level] as JsonObject;
                if (stats == null) continue;
                var data = new JsonObject();
                foreach (string field in LevelFields) data[field] = J.Long(stats[field]);
                items.Add(new JsonObject { ["ppid"] = friend, ["data"] = data });
            }
            var array = new JsonArray();
            foreach (JsonObject item in items.OrderByDescending(i => J.Long(i["data"]["score"]))) array.Add(item);
            return Reply.Json(new JsonObject { ["success"] = true, ["data"] = array }.ToJsonString());
        }

        // ---------------- level pack ----------------

        Reply SeasonsHash()
        {
            string text;
            string error = ReadSeasons(out text);
            if (error != null) return Error(ERROR_BAD_MESSAGE, error);
            return Reply.Json(new JsonObject { ["success"] = true, ["data"] = new JsonObject { ["hash"] = Hash(text) } }.ToJsonString());
        }

        /// <summary>{"success":true,"data":<seasons.json>} where seasons.json is {"seasons":[...]}.</summary>
        Reply Seasons()
        {
            string text;
            string error = ReadSeasons(out text);
            if (error != null) return Error(ERROR_BAD_MESSAGE, error);
            return Reply.Json("{\"success\":true,\"data\":" + text.Trim() + "}");
        }

        string ReadSeasons(out string text)
        {
            text = null;
            if (!File.Exists(_seasonsPath)) return "no seasons file";
            text = File.ReadAllText(_seasonsPath);
            return null;
        }

        string CheckSeasons()
        {
            string text;
            string error = ReadSeasons(out text);
            if (error != null) return error;
            try
            {
                var seasons = (JsonNode.Parse(text) as JsonObject)?["seasons"] as JsonArray;
                if (seasons == null) return "no \"seasons\" array";
                foreach (JsonNode s in seasons)
                    if (((s as JsonObject)?["levels"] as JsonArray)?.Count < 20) return "a season has fewer than 20 levels";
            }
            catch (JsonException e) { return "not valid JSON: " + e.Message; }
            return null;
        }

        static string Hash(string text)
        {
            return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
        }

        // ---------------- records ----------------

        /// <summary>The player's record; a new one takes the users.json seed of that user.</summary>
        JsonObject Player(string ppid, string type)
        {
            JsonObject players = _state.Players;
            var record = players[ppid] as JsonObject;
            if (record != null) return record;

            record = new JsonObject { ["created"] = Now() };
            User user = (type != null ? _users.Find(type, ppid) : null) ?? _users.Find(ppid);
            if (user != null)
            {
                record["type"] = user.Network;
                JsonObject seed = user.Seed;
                if (seed != null)
                {
                    if (seed["progress"] is JsonObject progress)
                        MergeLevels(J.Obj(record, "levels_complete"), SeedProgress(progress));
                    if (seed["requests"] is JsonObject requests)
                        foreach (var pair in requests) J.Obj(record, "requests")[pair.Key] = J.ToArray(J.Strings(pair.Value));
                    if (seed["responses"] is JsonObject responses)
                        foreach (var pair in responses)
                        {
                            var list = new JsonArray();
                            foreach (string from in J.Strings(pair.Value)) list.Add(new JsonObject { ["ppid"] = from, ["accepted"] = false, ["time"] = Now() });
                            J.Obj(record, "responses")[pair.Key] = list;
                        }
                }
            }
            players[ppid] = record;
            return record;
        }

        /// <summary>Seed progress {"season":{"level":{"score","stars",..}}} in the sync form.</summary>
        static JsonObject SeedProgress(JsonObject progress)
        {
            var result = new JsonObject();
            foreach (var season in progress)
            {
                var levels = new JsonObject();
                if (season.Value is JsonObject o)
                    foreach (var level in o) levels[level.Key] = level.Value.DeepClone();
                result[season.Key] = new JsonObject { ["levels"] = levels };
            }
            return result;
        }

        public bool IsKnownPlayer(string ppid)
        {
            lock (_state.Lock) return _state.Players[ppid] is JsonObject o && o["signed_in"] != null;
        }

        public Reply DumpState()
        {
            lock (_state.Lock) return Reply.Json(_state.Root.ToJsonString());
        }

        // ---------------- replies ----------------

        /// <summary>Every success of sync/post/accept carries data.player.session, which the client adopts.</summary>
        static Reply Ok(long session, JsonObject extra)
        {
            var reply = new JsonObject
            {
                ["success"] = true,
                ["data"] = new JsonObject { ["player"] = new JsonObject { ["session"] = session } },
            };
            if (extra != null)
                foreach (var pair in extra.ToList())
                {
                    extra.Remove(pair.Key);
                    reply[pair.Key] = pair.Value;
                }
            return Reply.Json(reply.ToJsonString());
        }

        static Reply Error(int id, string message)
        {
            return Reply.Json(new JsonObject
            {
                ["success"] = false,
                ["error"] = new JsonObject { ["error_id"] = id, ["message"] = message },
            }.ToJsonString());
        }

        public static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }
}
