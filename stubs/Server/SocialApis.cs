// The social networks' web APIs that the adapters call: VK (https://api.vk.com/method/NAME?...), Facebook Graph
// (https://graph.facebook.com/v2.6/...), OK (https://api.ok.ru/fb.do?method=NAME&...), the image proxy that moves a picture to VK's upload server, and avatars.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace StandInServer
{
    public class SocialApis
    {
        /// <summary>A 1x1 PNG, served for every avatar.</summary>
        public static readonly byte[] AvatarPng = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

        readonly State _state;
        readonly Users _users;
        readonly HashSet<string> _heldRequests = new HashSet<string>();

        public SocialApis(State state, Users users)
        {
            _state = state;
            _users = users;
        }

        /// <summary>A user uses the app when users.json says so or once they have signed in to the game server.</summary>
        bool Installed(User u)
        {
            return u.Installed || (_state.Players[u.Id] is JsonObject o && o["signed_in"] != null);
        }

        // ================= VK =================

        /// <summary>
        /// VK answers HTTP 200 with {"response":...} or {"error":{"error_code","error_msg"}}. Calls with "v" 5 or later
        /// get the version-5 shapes (users with "id", lists as {"count","items"}); calls without get the old ones
        /// (users with "uid", plain arrays).
        /// </summary>
        public Reply Vk(string method, Dictionary<string, string> q)
        {
            lock (_state.Lock)
            {
                string token = Get(q, "access_token");
                User me = _users.ByToken("vk", token);
                if (!string.IsNullOrEmpty(token) && me == null) return VkError(5, "User authorization failed: invalid access_token.");
                bool v5 = Version(Get(q, "v")) >= 5;

                switch (method)
                {
                    case "users.get":
                    {
                        string ids = Get(q, "user_ids") ?? Get(q, "uids") ?? Get(q, "user_id");
                        var list = new List<User>();
                        if (string.IsNullOrEmpty(ids))
                        {
                            if (me == null) return VkError(5, "User authorization failed: no access_token passed.");
                            list.Add(me);
                        }
                        else
                            foreach (string id in Split(ids))
                            {
                                User u = _users.Find("vk", id);
                                if (u != null) list.Add(u);
                            }
                        if (list.Count == 0) return VkError(113, "Invalid user id");
                        var array = new JsonArray();
                        foreach (User u in list) array.Add(VkPerson(u, Get(q, "fields"), v5));
                        return VkOk(array);
                    }
                    case "friends.get":
                    {
                        User owner = _users.Find("vk", Get(q, "user_id")) ?? me;
                        if (owner == null) return VkError(5, "User authorization failed: no access_token passed.");
                        List<User> friends = Friends(owner, "vk", null);
                        string fields = Get(q, "fields");
                        return VkOk(VkList(friends, fields, v5, int.MaxValue, !string.IsNullOrEmpty(fields)));
                    }
                    case "apps.getFriendsList":
                    {
                        if (me == null) return VkError(5, "User authorization failed: no access_token passed.");
                        bool invite = Get(q, "type") == "invite";
                        List<User> friends = Friends(me, "vk", u => Installed(u) != invite);
                        bool extended = Get(q, "extended") == "1";
                        return VkOk(VkList(friends, Get(q, "fields"), true, Count(q, 5000), extended));
                    }
                    case "friends.getAppUsers":
                    {
                        if (me == null) return VkError(5, "User authorization failed: no access_token passed.");
                        return VkOk(Ids(Friends(me, "vk", Installed)));
                    }
                    case "apps.sendRequest":
                    {
                        if (me == null) return VkError(5, "User authorization failed: no access_token passed.");
                        string to = Get(q, "user_id");
                        if (_users.Find("vk", to) == null) return VkError(100, "One of the parameters specified was missing or invalid: user_id");
                        // A request needs the user's confirmation: the first call is held and answered with error 17 and the
                        // confirmation page; the same call made again (after the page) is sent.
                        string held = me.Id + "|" + to + "|" + Get(q, "type") + "|" + Get(q, "text");
                        if (_heldRequests.Add(held))
                            return Reply.Json(new JsonObject { ["error"] = new JsonObject { ["error_code"] = 17, ["error_msg"] = "Validation required",
                                ["redirect_uri"] = "https://oauth.vk.com/stub/confirm?user_id=" + to } }.ToJsonString());
                        _heldRequests.Remove(held);
                        long id = _state.NextId();
                        J.Arr(J.Obj(_state.Root, "vk"), "app_requests").Add(new JsonObject
                        {
                            ["id"] = id, ["from"] = me.Id, ["to"] = to, ["type"] = Get(q, "type"), ["text"] = Get(q, "text"),
                            ["key"] = Get(q, "key"), ["time"] = GameServer.Now(),
                        });
                        _state.Save();
                        return VkOk(JsonValue.Create(id));
                    }
                    case "wall.post":
                    {
                        if (me == null) return VkError(5, "User authorization failed: no access_token passed.");
                        long id = _state.NextId();
                        J.Arr(J.Obj(_state.Root, "vk"), "wall").Add(new JsonObject
                        {
                            ["post_id"] = id, ["owner_id"] = Get(q, "owner_id") ?? me.Id, ["from"] = me.Id,
                            ["message"] = Get(q, "message"), ["attachments"] = Get(q, "attachments"), ["time"] = GameServer.Now(),
                        });
                        _state.Save();
                        return VkOk(new JsonObject { ["post_id"] = id });
                    }
                    case "photos.getWallUploadServer":
                    {
                        if (me == null) return VkError(5, "User authorization failed: no access_token passed.");
                        return VkOk(new JsonObject
                        {
                            ["upload_url"] = "https://api.vk.com/stub/upload?user=" + me.Id,
                            ["album_id"] = -14, ["aid"] = -14, ["user_id"] = long.Parse(me.Id), ["mid"] = long.Parse(me.Id),
                        });
                    }
                    case "photos.saveWallPhoto":
                    {
                        if (me == null) return VkError(5, "User authorization failed: no access_token passed.");
                        string photo = Get(q, "photo");
                        if (string.IsNullOrEmpty(photo) || string.IsNullOrEmpty(Get(q, "hash")))
                            return VkError(100, "One of the parameters specified was missing or invalid: photo");
                        long pid = _state.NextId();
                        // Every size (src, src_big, src_small) gets this one URL and the photo is
                        // reported as 1x1, whereas VK gives the saved photo's real width and
                        // height and a separate URL for each size.
                        string src = "https://api.vk.com/stub/avatar/photo" + pid + ".png";
                        J.Arr(J.Obj(_state.Root, "vk"), "photos").Add(new JsonObject { ["pid"] = pid, ["owner_id"] = me.Id, ["photo"] = photo, ["time"] = GameServer.Now() });
                        _state.Save();
                        // The old shape (no "v"): "id" is the attachment name "photo<owner>_<pid>".
                        var saved = new JsonObject
                        {
                            ["pid"] = pid, ["id"] = "photo" + me.Id + "_" + pid, ["aid"] = -14, ["owner_id"] = long.Parse(me.Id),
                            ["src"] = src, ["src_big"] = src, ["src_small"] = src, ["width"] = 1, ["height"] = 1, ["text"] = "",
                            ["created"] = GameServer.Now(),
                        };
                        return VkOk(new JsonArray(saved));
                    }
                    case "groups.isMember":
                    {
                        User u = _users.Find("vk", Get(q, "user_id")) ?? me;
                        string group = Get(q, "group_id");
                        if (u == null || string.IsNullOrEmpty(group)) return VkError(100, "One of the parameters specified was missing or invalid: user_id");
                        return VkOk(JsonValue.Create(Groups(u).Contains(group) ? 1 : 0));
                    }
                    case "groups.join":
                    {
                        if (me == null) return VkError(5, "User authorization failed: no access_token passed.");
                        string group = Get(q, "group_id");
                        if (string.IsNullOrEmpty(group)) return VkError(100, "One of the parameters specified was missing or invalid: group_id");
                        JsonArray joined = J.Arr(J.Obj(J.Obj(_state.Root, "vk"), "groups"), me.Id);
                        if (!J.Strings(joined).Contains(group)) joined.Add(group);
                        _state.Save();
                        return VkOk(JsonValue.Create(1));
                    }
                    default:
                        return VkError(3, "Unknown method passed");
                }
            }
        }

        JsonObject VkPerson(User u, string fields, bool v5)
        {
            var o = new JsonObject();
            o[v5 ? "id" : "uid"] = long.Parse(u.Id);
            o["first_name"] = u.FirstName;
            o["last_name"] = u.LastName;
            var wanted = new HashSet<string>(Split(fields ?? ""));
            if (wanted.Contains("sex")) o["sex"] = u.Sex;
            if (wanted.Contains("photo_medium")) o["photo_medium"] = "https://api.vk.com/stub/avatar/" + u.Id + ".png";
            if (wanted.Contains("photo_100")) o["photo_100"] = "https://api.vk.com/stub/avatar/" + u.Id + ".png";
            if (wanted.Contains("bdate") && !string.IsNullOrEmpty(u.Birthday))
            {
                DateTime b;
                if (DateTime.TryParseExact(u.Birthday, "MM/dd/yyyy", null, System.Globalization.DateTimeStyles.None, out b))
                    o["bdate"] = b.Day + "." + b.Month + "." + b.Year;
            }
            if (wanted.Contains("city") && !string.IsNullOrEmpty(u.City))
                o["city"] = v5 ? (JsonNode)new JsonObject { ["id"] = 1, ["title"] = u.City } : JsonValue.Create(1);
            if (wanted.Contains("country") && !string.IsNullOrEmpty(u.Country))
                o["country"] = v5 ? (JsonNode)new JsonObject { ["id"] = 1, ["title"] = u.Country } : JsonValue.Create(1);
            return o;
        }

        JsonNode VkList(List<User> users, string fields, bool v5, int count, bool profiles)
        {
            var items = new JsonArray();
            foreach (User u in users.Take(count))
                items.Add(profiles ? (JsonNode)VkPerson(u, fields, v5) : JsonValue.Create(long.Parse(u.Id)));
            if (!v5) return items;
            return new JsonObject { ["count"] = users.Count, ["items"] = items };
        }

        static JsonArray Ids(List<User> users)
        {
            var a = new JsonArray();
            foreach (User u in users) a.Add(long.Parse(u.Id));
            return a;
        }

        List<string> Groups(User u)
        {
            var groups = new List<string>(u.Groups);
            groups.AddRange(J.Strings(J.Obj(J.Obj(_state.Root, "vk"), "groups")[u.Id]));
            return groups;
        }

        static Reply VkOk(JsonNode response)
        {
            return Reply.Json(new JsonObject { ["response"] = response }.ToJsonString());
        }

        static Reply VkError(int code, string message)
        {
            return Reply.Json(new JsonObject { ["error"] = new JsonObject { ["error_code"] = code, ["error_msg"] = message } }.ToJsonString());
        }

        /// <summary>
        /// GET /PostImage.ashx?src=PICTURE&amp;dst=UPLOAD_URL: the proxy hands the picture to VK's upload server and
        /// returns that server's answer {"server","photo","hash"}. Here the picture is not fetched.
        /// </summary>
        public Reply ImageProxy(Dictionary<string, string> q)
        {
            string dst = Get(q, "dst");
            if (string.IsNullOrEmpty(dst)) return Reply.Text(400, "dst is missing");
            return UploadResult();
        }

        readonly Dictionary<string, byte[]> _images = new Dictionary<string, byte[]>();

        /// <summary>
        /// POST /PostImage.ashx with a picture as the body: the picture is kept (in memory) and the answer is the plain
        /// URL it is served at, /stub/image/&lt;id&gt;.png on the Host that was asked.
        /// </summary>
        public Reply StoreImage(byte[] body, string host)
        {
            if (body.Length == 0) return Reply.Text(400, "no picture");
            string name;
            lock (_state.Lock)
            {
                name = "tree" + _state.NextId() + ".png";
                _images[name] = body;
            }
            return Reply.Text(200, "http://" + host + "/stub/image/" + name);
        }

        /// <summary>GET /stub/image/&lt;name&gt;: a picture kept by StoreImage.</summary>
        public Reply Image(string name)
        {
            byte[] png;
            lock (_state.Lock) _images.TryGetValue(name, out png);
            return png == null ? Reply.Text(404, "no picture " + name) : Reply.Png(png);
        }

        /// <summary>VK's upload server (the upload_url of photos.getWallUploadServer).</summary>
        public Reply Upload(Dictionary<string, string> q, int bytes)
        {
            // The query and the byte count are ignored and nothing is stored, so every upload gets
            // a fresh server/photo/hash triple from the id counter; VK's upload server takes the
            // posted file and builds its answer from it.
            return UploadResult();
        }

        Reply UploadResult()
        {
            long id;
            lock (_state.Lock) id = _state.NextId();
            return Reply.Json(new JsonObject { ["server"] = 1, ["photo"] = "stubphoto" + id, ["hash"] = "hash" + id }.ToJsonString());
        }

        // ================= Facebook Graph =================

        /// <summary>
        /// /me, /me/friends (friends who use the app), /me/invitable_friends (the others), /me/feed (POST), /{id}.
        /// A missing or unknown access_token gets HTTP 400 with an OAuthException, as Graph answers.
        /// </summary>
        public Reply Facebook(string httpMethod, string path, Dictionary<string, string> q)
        {
            lock (_state.Lock)
            {
                User me = _users.ByToken("fb", Get(q, "access_token"));
                if (me == null)
                    return Reply.Json(400, "{\"error\":{\"message\":\"Invalid OAuth access token.\",\"type\":\"OAuthException\",\"code\":190}}");
                string[] parts = path.Trim('/').Split('/');
                User subject = parts[0] == "me" ? me : _users.Find("fb", parts[0]);
                if (subject == null)
                    return Reply.Json(404, "{\"error\":{\"message\":\"Unsupported get request.\",\"type\":\"GraphMethodException\",\"code\":100}}");

                string edge = parts.Length > 1 ? parts[1] : "";
                switch (edge)
                {
                    case "":
                        return Reply.Json(FbProfile(subject, null).ToJsonString());
                    case "friends":
                    case "invitable_friends":
                    {
                        bool invitable = edge == "invitable_friends";
                        List<User> friends = Friends(subject, "fb", u => Installed(u) != invitable);
                        var data = new JsonArray();
                        // Only the first limit (25 when none is given) friends are sent, the
                        // paging cursors are empty and no "after" argument is read, so the rest
                        // can never be fetched, whereas Graph returns cursors that lead to the
                        // next page.
                        foreach (User u in friends.Take(Count(q, 25))) data.Add(FbProfile(u, !invitable));
                        return Reply.Json(new JsonObject
                        {
                            ["data"] = data,
                            ["paging"] = new JsonObject { ["cursors"] = new JsonObject { ["before"] = "", ["after"] = "" } },
                            ["summary"] = new JsonObject { ["total_count"] = friends.Count },
                        }.ToJsonString());
                    }
                    case "feed":
                    {
                        JsonArray feed = J.Arr(J.Obj(_state.Root, "fb"), "feed");
                        if (httpMethod != "POST")
                        {
                            var mine = new JsonArray();
                            foreach (JsonNode n in feed) if (J.Str(n["owner"]) == subject.Id) mine.Add(n.DeepClone());
                            return Reply.Json(new JsonObject { ["data"] = mine }.ToJsonString());
                        }
                        string id = subject.Id + "_" + _state.NextId();
                        feed.Add(new JsonObject
                        {
                            ["id"] = id, ["owner"] = subject.Id, ["message"] = Get(q, "message"), ["link"] = Get(q, "link"),
                            ["picture"] = Get(q, "picture"), ["time"] = GameServer.Now(),
                        });
                        _state.Save();
                        return Reply.Json(new JsonObject { ["id"] = id }.ToJsonString());
                    }
                    case "picture":
                        // Every user gets the same 1x1 PNG, served directly whatever size or type
                        // is asked for, whereas Graph's picture edge gives the user's own picture,
                        // normally by redirecting to its URL.
                        return Reply.Png(AvatarPng);
                    default:
                        return Reply.Json(400, "{\"error\":{\"message\":\"Unknown path components: /" + edge + "\",\"type\":\"OAuthException\",\"code\":2500}}");
                }
            }
        }

        JsonObject FbProfile(User u, bool? installed)
        {
            var o = new JsonObject
            {
                ["id"] = u.Id,
                ["name"] = (u.FirstName + " " + u.LastName).Trim(),
                ["first_name"] = u.FirstName,
                ["last_name"] = u.LastName,
                ["gender"] = u.Sex == 1 ? "female" : u.Sex == 2 ? "male" : "",
                ["picture"] = new JsonObject
                {
                    ["data"] = new JsonObject { ["is_silhouette"] = false, ["url"] = "https://graph.facebook.com/stub/avatar/" + u.Id + ".png" },
                },
            };
            if (!string.IsNullOrEmpty(u.City) && !string.IsNullOrEmpty(u.Country))
                o["location"] = new JsonObject { ["id"] = "1", ["name"] = u.City + ", " + u.Country };
            if (!string.IsNullOrEmpty(u.Birthday)) o["birthday"] = u.Birthday;
            if (installed.HasValue) o["installed"] = installed.Value;
            return o;
        }

        // ================= OK =================

        /// <summary>
        /// OK's REST API: users.getCurrentUser, users.getInfo (uids), friends.get (an array of all friends' ids),
        /// friends.getAppUsers ({"uids"} of the friends who use the app), mediatopic.post (an attachment, answered with
        /// the topic id), friends.appInvite and friends.appSuggest (uids, text). A refused call gets HTTP 200 with
        /// {"error_code","error_msg","error_data"}, as OK answers. The signature (sig) is not checked.
        /// </summary>
        public Reply Ok(Dictionary<string, string> q)
        {
            lock (_state.Lock)
            {
                User me = _users.ByToken("ok", Get(q, "access_token"));
                if (me == null) return OkError(102, "PARAM_SESSION_EXPIRED : Session expired");
                string method = Get(q, "method");
                List<string> uids = Split(Get(q, "uids") ?? "").ToList();
                switch (method)
                {
                    case "users.getCurrentUser":
                        return Reply.Json(OkPerson(me, Get(q, "fields")).ToJsonString());
                    case "users.getInfo":
                    {
                        var array = new JsonArray();
                        foreach (string id in uids)
                        {
                            User u = _users.Find("ok", id);
                            if (u != null) array.Add(OkPerson(u, Get(q, "fields")));
                        }
                        return Reply.Json(array.ToJsonString());
                    }
                    case "friends.get":
                        return Reply.Json(J.ToArray(Friends(me, "ok", null).Select(u => u.Id)).ToJsonString());
                    case "friends.getAppUsers":
                        return Reply.Json(new JsonObject { ["uids"] = J.ToArray(Friends(me, "ok", Installed).Select(u => u.Id)) }.ToJsonString());
                    case "mediatopic.post":
                    {
                        if (Get(q, "attachment") == null) return OkError(100, "PARAM : Missing required parameter attachment");
                        string id = _state.NextId().ToString();
                        J.Arr(J.Obj(_state.Root, "ok"), "topics").Add(new JsonObject
                        {
                            ["id"] = id, ["owner"] = me.Id, ["type"] = Get(q, "type"), ["attachment"] = Get(q, "attachment"), ["time"] = GameServer.Now(),
                        });
                        _state.Save();
                        return Reply.Json(J.Quote(id));
                    }
                    case "friends.appInvite":
                    case "friends.appSuggest":
                    {
                        if (uids.Count == 0 || uids.Any(id => !me.Friends.Contains(id))) return OkError(100, "PARAM : uids must be friends of the user");
                        J.Arr(J.Obj(_state.Root, "ok"), "app_requests").Add(new JsonObject
                        {
                            ["method"] = method, ["from"] = me.Id, ["to"] = J.ToArray(uids), ["text"] = Get(q, "text"), ["time"] = GameServer.Now(),
                        });
                        _state.Save();
                        return Reply.Json("true");
                    }
                    default:
                        return OkError(3, "METHOD : Method " + method + " not found");
                }
            }
        }

        /// <summary>The user with the fields asked for (uid always), gender "female"/"male", location {city, countryName}.</summary>
        JsonObject OkPerson(User u, string fields)
        {
            var o = new JsonObject { ["uid"] = u.Id };
            var wanted = new HashSet<string>(Split(fields ?? ""));
            if (wanted.Contains("first_name")) o["first_name"] = u.FirstName;
            if (wanted.Contains("last_name")) o["last_name"] = u.LastName;
            if (wanted.Contains("name")) o["name"] = (u.FirstName + " " + u.LastName).Trim();
            if (wanted.Contains("gender") && u.Sex != 0) o["gender"] = u.Sex == 1 ? "female" : "male";
            if (wanted.Contains("pic128x128")) o["pic128x128"] = "https://api.ok.ru/stub/avatar/" + u.Id + ".png";
            if (wanted.Contains("location") && !string.IsNullOrEmpty(u.City))
                o["location"] = new JsonObject { ["city"] = u.City, ["countryName"] = u.Country };
            return o;
        }

        static Reply OkError(int code, string message)
        {
            return Reply.Json(new JsonObject { ["error_code"] = code, ["error_msg"] = message, ["error_data"] = null }.ToJsonString());
        }

        // ================= shared =================

        List<User> Friends(User u, string network, Func<User, bool> filter)
        {
            var list = new List<User>();
            foreach (string id in u.Friends)
            {
                User f = _users.Find(network, id);
                if (f != null && (filter == null || filter(f))) list.Add(f);
            }
            return list;
        }

        static string Get(Dictionary<string, string> q, string name)
        {
            string v;
            return q.TryGetValue(name, out v) && !string.IsNullOrEmpty(v) ? v : null;
        }

        static int Count(Dictionary<string, string> q, int fallback)
        {
            int n;
            string s = Get(q, "limit") ?? Get(q, "count");
            return s != null && int.TryParse(s, out n) && n > 0 ? n : fallback;
        }

        static double Version(string v)
        {
            double d;
            return v != null && double.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d) ? d : 0;
        }

        static IEnumerable<string> Split(string list)
        {
            return list.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0);
        }
    }
}
