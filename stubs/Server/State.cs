// The stored state (players' progress and mail, wall posts, app requests, group memberships) in one JSON file, and
// the users-and-friends file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace StandInServer
{
    /// <summary>
    /// The state file: {"players":{ppid:{...}},"vk":{"wall":[],"app_requests":[],"groups":{},"photos":[]},
    /// "fb":{"feed":[]},"next_id":N}. It is written after every change; a missing file starts empty.
    /// </summary>
    public class State
    {
        public readonly object Lock = new object();
        public readonly string Path;
        public JsonObject Root;

        static readonly JsonSerializerOptions s_write = new JsonSerializerOptions { WriteIndented = true };

        public State(string path)
        {
            Path = System.IO.Path.GetFullPath(path);
            Root = null;
            if (File.Exists(Path))
            {
                try { Root = JsonNode.Parse(File.ReadAllText(Path)) as JsonObject; }
                catch (JsonException e) { Console.Error.WriteLine("state file " + Path + " is not valid JSON (" + e.Message + "); starting empty"); }
            }
            if (Root == null) Root = new JsonObject();
            J.Obj(Root, "players");
            J.Obj(J.Obj(Root, "vk"), "groups");
            J.Arr(J.Obj(Root, "vk"), "wall");
            J.Arr(J.Obj(Root, "vk"), "app_requests");
            J.Arr(J.Obj(Root, "vk"), "photos");
            J.Arr(J.Obj(Root, "fb"), "feed");
            if (Root["next_id"] == null) Root["next_id"] = 1;
        }

        public JsonObject Players { get { return (JsonObject)Root["players"]; } }

        public long NextId()
        {
            long id = J.Long(Root["next_id"]);
            if (id <= 0) id = 1;
            Root["next_id"] = id + 1;
            return id;
        }

        public void Save()
        {
            string dir = System.IO.Path.GetDirectoryName(Path);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            string tmp = Path + ".tmp";
            File.WriteAllText(tmp, Root.ToJsonString(s_write));
            File.Move(tmp, Path, true);
        }
    }

    /// <summary>One user of a social network, from users.json.</summary>
    public class User
    {
        public string Network;   // "vk", "fb" or "ok"
        public string Id;
        public string FirstName;
        public string LastName;
        public int Sex;          // 0 unknown, 1 female, 2 male (VK's values)
        public string Token;
        public string City;
        public string Country;
        public string Birthday;  // "MM/dd/yyyy" or empty
        public bool Installed;   // uses the app even before signing in to the game server
        public HashSet<string> Friends = new HashSet<string>();
        public List<string> Groups = new List<string>();
        /// <summary>Copied into the player's record when the record is made: "progress", "requests", "responses".</summary>
        public JsonObject Seed;
    }

    /// <summary>
    /// users.json: {"users":[{"network":"vk","id":"200001","first_name":..,"last_name":..,"sex":2,"token":..,
    /// "city":..,"country":..,"birthday":..,"installed":true,"friends":[ids],"groups":[ids],"seed":{..}}]}.
    /// Friendship is made mutual. A token "vk-test-token-ID" / "fb-test-token-ID" / "ok-test-token-ID" (the stand-ins' form) is accepted
    /// for every listed user besides the user's own "token".
    /// </summary>
    public class Users
    {
        public readonly List<User> All = new List<User>();

        public static Users Load(string path)
        {
            var users = new Users();
            if (!File.Exists(path))
            {
                Console.Error.WriteLine("users file " + path + " not found; no social users");
                return users;
            }
            var root = JsonNode.Parse(File.ReadAllText(path), null, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });
            foreach (JsonNode n in (JsonArray)root["users"])
            {
                var o = (JsonObject)n;
                var u = new User
                {
                    Network = J.Str(o["network"]) ?? "vk",
                    Id = J.Str(o["id"]),
                    FirstName = J.Str(o["first_name"]) ?? "",
                    LastName = J.Str(o["last_name"]) ?? "",
                    Sex = (int)J.Long(o["sex"]),
                    Token = J.Str(o["token"]),
                    City = J.Str(o["city"]),
                    Country = J.Str(o["country"]),
                    Birthday = J.Str(o["birthday"]),
                    Installed = J.Bool(o["installed"]),
                    Seed = o["seed"] as JsonObject,
                };
                foreach (string f in J.Strings(o["friends"])) u.Friends.Add(f);
                foreach (string g in J.Strings(o["groups"])) u.Groups.Add(g);
                users.All.Add(u);
            }
            foreach (User u in users.All)
                foreach (string f in u.Friends.ToList())
                {
                    User other = users.Find(u.Network, f);
                    if (other != null) other.Friends.Add(u.Id);
                }
            return users;
        }

        public User Find(string network, string id)
        {
            if (string.IsNullOrEmpty(id)) return null;
            return All.FirstOrDefault(u => u.Network == network && u.Id == id);
        }

        /// <summary>Any network.</summary>
        public User Find(string id)
        {
            if (string.IsNullOrEmpty(id)) return null;
            return All.FirstOrDefault(u => u.Id == id);
        }

        public User ByToken(string network, string token)
        {
            if (string.IsNullOrEmpty(token)) return null;
            User u = All.FirstOrDefault(x => x.Network == network && x.Token == token);
            if (u != null) return u;
            string prefix = network + "-test-token-";
            return token.StartsWith(prefix, StringComparison.Ordinal) ? Find(network, token.Substring(prefix.Length)) : null;
        }
    }

    /// <summary>Small helpers over System.Text.Json.Nodes.</summary>
    public static class J
    {
        public static JsonObject Obj(JsonObject parent, string key)
        {
            var o = parent[key] as JsonObject;
            if (o == null) { o = new JsonObject(); parent[key] = o; }
            return o;
        }

        public static JsonArray Arr(JsonObject parent, string key)
        {
            var a = parent[key] as JsonArray;
            if (a == null) { a = new JsonArray(); parent[key] = a; }
            return a;
        }

        public static string Str(JsonNode n)
        {
            var v = n as JsonValue;
            if (v == null) return null;
            switch (v.GetValueKind())
            {
                case JsonValueKind.String: return v.GetValue<string>();
                case JsonValueKind.Number: return v.ToJsonString();
                case JsonValueKind.True: return "true";
                case JsonValueKind.False: return "false";
                default: return null;
            }
        }

        public static long Long(JsonNode n)
        {
            var v = n as JsonValue;
            if (v == null) return 0;
            switch (v.GetValueKind())
            {
                case JsonValueKind.Number:
                    long l;
                    if (v.TryGetValue(out l)) return l;
                    double d;
                    return v.TryGetValue(out d) ? (long)d : 0;
                case JsonValueKind.String:
                    long p;
                    double pd;
                    string s = v.GetValue<string>();
                    if (long.TryParse(s, out p)) return p;
                    return double.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out pd) ? (long)pd : 0;
                case JsonValueKind.True: return 1;
                default: return 0;
            }
        }

        public static bool Bool(JsonNode n)
        {
            var v = n as JsonValue;
            if (v == null) return false;
            switch (v.GetValueKind())
            {
                case JsonValueKind.True: return true;
                case JsonValueKind.Number: return Long(n) != 0;
                case JsonValueKind.String: return v.GetValue<string>() == "true" || v.GetValue<string>() == "1";
                default: return false;
            }
        }

        /// <summary>The strings of an array (numbers as their text); empty when not an array.</summary>
        public static List<string> Strings(JsonNode n)
        {
            var list = new List<string>();
            var a = n as JsonArray;
            if (a == null) return list;
            foreach (JsonNode item in a)
            {
                string s = Str(item);
                if (!string.IsNullOrEmpty(s)) list.Add(s);
            }
            return list;
        }

        public static JsonArray ToArray(IEnumerable<string> items)
        {
            var a = new JsonArray();
            foreach (string s in items) a.Add(s);
            return a;
        }

        public static string Quote(string s)
        {
            return JsonValue.Create(s ?? "").ToJsonString();
        }
    }
}
