// The stand-in servers on 127.0.0.1: the game server (POST "/" dispatching on "method"), VK's web API (/method/...),
// Facebook's Graph API (/v2.6/...), OK's REST API (/fb.do), the image proxy (/PostImage.ashx), avatars (/stub/avatar/<id>.png) and the cross-promo
// banners (GET /v1, pictures /stub/promo/<name>.png).
// Requests are told apart by their path, so one port serves every host name that GAME_HOSTS maps to it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace StandInServer
{
    public static class Program
    {
        /// <summary>The host names in the client's URLs that this server answers for.</summary>
        public static readonly string[] HostNames =
        {
            "game-prod.example", "game-test-a.example", "game-test-b.example",
            "api.vk.com", "graph.facebook.com", "api.ok.ru", "imageproxy.example", "crosspromo.example",
        };

        static bool s_log;

        public static int Main(string[] args)
        {
            int port = 8080;
            string statePath = Environment.GetEnvironmentVariable("GAME_SERVER_STATE");
            string usersPath = Environment.GetEnvironmentVariable("GAME_SERVER_USERS");
            string seasonsPath = Environment.GetEnvironmentVariable("GAME_SERVER_SEASONS");
            string bannersPath = Environment.GetEnvironmentVariable("GAME_SERVER_BANNERS");
            string envPort = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
            if (!string.IsNullOrEmpty(envPort)) int.TryParse(envPort, out port);

            for (int i = 0; i < args.Length; i++)
            {
                string a = args[i];
                string next = i + 1 < args.Length ? args[i + 1] : null;
                switch (a)
                {
                    case "--port": port = int.Parse(next); i++; break;
                    case "--state": statePath = next; i++; break;
                    case "--users": usersPath = next; i++; break;
                    case "--seasons": seasonsPath = next; i++; break;
                    case "--banners": bannersPath = next; i++; break;
                    case "--log": s_log = true; break;
                    case "-h":
                    case "--help":
                        Console.WriteLine("Server [--port 8080] [--state FILE] [--users FILE] [--seasons FILE] [--banners FILE] [--log]");
                        Console.WriteLine("env: GAME_SERVER_PORT, GAME_SERVER_STATE, GAME_SERVER_USERS, GAME_SERVER_SEASONS, GAME_SERVER_BANNERS");
                        return 0;
                    default:
                        Console.Error.WriteLine("unknown option " + a);
                        return 2;
                }
            }

            if (string.IsNullOrEmpty(statePath)) statePath = Path.Combine(Path.GetTempPath(), "game-stand-in-server-state.json");
            if (string.IsNullOrEmpty(usersPath)) usersPath = Path.Combine(AppContext.BaseDirectory, "users.json");
            if (string.IsNullOrEmpty(seasonsPath)) seasonsPath = Path.Combine(AppContext.BaseDirectory, "seasons.json");
            if (string.IsNullOrEmpty(bannersPath)) bannersPath = Path.Combine(AppContext.BaseDirectory, "banners.json");

            var users = Users.Load(usersPath);
            var state = new State(statePath);
            var game = new GameServer(state, users, seasonsPath);
            var social = new SocialApis(state, users);
            var promo = new CrossPromo(bannersPath);

            var listener = new HttpListener();
            // "+" accepts any Host header (the client's host names arrive unchanged); requests from other machines are
            // refused in Handle, so only loopback clients are served.
            listener.Prefixes.Add("http://+:" + port + "/");
            try
            {
                listener.Start();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("cannot listen on port " + port + ": " + e.Message);
                return 1;
            }

            var hosts = new StringBuilder();
            foreach (string h in HostNames)
            {
                if (hosts.Length > 0) hosts.Append(';');
                hosts.Append(h).Append("=127.0.0.1:").Append(port);
            }
            Console.WriteLine("Listening on http://127.0.0.1:" + port + "/ (state " + statePath + ") GAME_HOSTS=\"" + hosts + "\"");
            Console.Out.Flush();

            var stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();

            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = listener.GetContext(); }
                    catch { break; }
                    Task.Run(() => Handle(ctx, game, social, promo));
                }
            });

            stop.Wait();
            try { listener.Stop(); } catch { }
            return 0;
        }

        static void Handle(HttpListenerContext ctx, GameServer game, SocialApis social, CrossPromo promo)
        {
            var req = ctx.Request;
            var res = ctx.Response;
            try
            {
                if (!IPAddress.IsLoopback(req.RemoteEndPoint.Address))
                {
                    Send(res, 403, "text/plain", "loopback only");
                    return;
                }

                byte[] body;
                using (var ms = new MemoryStream())
                {
                    req.InputStream.CopyTo(ms);
                    body = ms.ToArray();
                }
                string path = req.Url.AbsolutePath;
                string query = req.Url.Query;
                Reply reply;

                // The chain looks only at the path and method and never at the host, so a path
                // sent to any name in HostNames reaches the same handler: /fb.do sent to
                // api.vk.com is still answered as OK's API, which the real public hosts would not
                // do. For a Graph API path, the version segment is cut off, so /v2.6/me is handled
                // as /me. Every /v1.x and /v2.x version therefore gets the same answer, unlike the
                // real Graph API, whose fields and errors depend on the version.
                if (path == "/v1" && req.HttpMethod == "GET")
                    reply = promo.Banners(Query.Parse(query), req.UserHostName);
                else if (path.StartsWith("/method/", StringComparison.Ordinal))
                    reply = social.Vk(path.Substring("/method/".Length), Query.Merge(query, req.ContentType, body));
                else if (path.StartsWith("/v2.", StringComparison.Ordinal) || path.StartsWith("/v1.", StringComparison.Ordinal))
                    reply = social.Facebook(req.HttpMethod, path.Substring(path.IndexOf('/', 1) < 0 ? path.Length : path.IndexOf('/', 1)),
                        Query.Merge(query, req.ContentType, body));
                else if (path == "/fb.do")
                    reply = social.Ok(Query.Merge(query, req.ContentType, body));
                else if (path.Equals("/PostImage.ashx", StringComparison.OrdinalIgnoreCase) && req.HttpMethod == "POST")
                    reply = social.StoreImage(body, req.UserHostName);
                else if (path.Equals("/PostImage.ashx", StringComparison.OrdinalIgnoreCase))
                    reply = social.ImageProxy(Query.Parse(query));
                else if (path.StartsWith("/stub/image/", StringComparison.Ordinal))
                    reply = social.Image(path.Substring("/stub/image/".Length));
                else if (path == "/stub/upload")
                    reply = social.Upload(Query.Parse(query), body.Length);
                else if (path.StartsWith("/stub/avatar/", StringComparison.Ordinal))
                    reply = Reply.Png(SocialApis.AvatarPng);
                else if (path.StartsWith("/stub/promo/", StringComparison.Ordinal))
                    reply = Reply.Png(CrossPromo.BannerPng);
                else if (path == "/stub/state")
                    reply = game.DumpState();
                else if (path == "/" && req.HttpMethod == "POST")
                    reply = game.Handle(Encoding.UTF8.GetString(body));
                else if (path == "/")
                    reply = Reply.Text(200, "stand-in game server: POST a JSON message with a \"method\"\n");
                else
                    reply = Reply.Text(404, "not found: " + path + "\n");

                if (s_log)
                {
                    string shown = body.Length > 0 && body.Length < 600 ? " " + Encoding.UTF8.GetString(body) : "";
                    string answer = reply.Body.Length < 600 && !reply.ContentType.StartsWith("image/") ? Encoding.UTF8.GetString(reply.Body) : reply.Body.Length + " bytes";
                    Console.WriteLine(req.HttpMethod + " " + req.UserHostName + req.Url.PathAndQuery + shown + " -> " + reply.Status + " " + answer);
                }
                Send(res, reply.Status, reply.ContentType, reply.Body);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("error: " + e);
                try { Send(res, 500, "text/plain", "internal error: " + e.Message); } catch { }
            }
        }

        static void Send(HttpListenerResponse res, int status, string type, string text)
        {
            Send(res, status, type + "; charset=utf-8", Encoding.UTF8.GetBytes(text));
        }

        static void Send(HttpListenerResponse res, int status, string type, byte[] body)
        {
            res.StatusCode = status;
            res.ContentType = type;
            res.ContentLength64 = body.Length;
            res.OutputStream.Write(body, 0, body.Length);
            res.OutputStream.Close();
        }
    }

    /// <summary>An HTTP answer.</summary>
    public class Reply
    {
        public int Status = 200;
        public string ContentType = "application/json; charset=utf-8";
        public byte[] Body;

        public static Reply Json(string json) { return Json(200, json); }
        public static Reply Json(int status, string json) { return new Reply { Status = status, Body = Encoding.UTF8.GetBytes(json) }; }
        public static Reply Text(int status, string text)
        {
            return new Reply { Status = status, ContentType = "text/plain; charset=utf-8", Body = Encoding.UTF8.GetBytes(text) };
        }
        public static Reply Png(byte[] png) { return new Reply { ContentType = "image/png", Body = png }; }
    }

    /// <summary>Query strings and url-encoded forms. The first non-empty value of a repeated name wins.</summary>
    public static class Query
    {
        public static Dictionary<string, string> Parse(string query)
        {
            var result = new Dictionary<string, string>(StringComparer.Ordinal);
            Add(result, query);
            return result;
        }

        public static Dictionary<string, string> Merge(string query, string contentType, byte[] body)
        {
            var result = Parse(query);
            if (body.Length > 0 && contentType != null && contentType.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase))
                Add(result, Encoding.UTF8.GetString(body));
            return result;
        }

        static void Add(Dictionary<string, string> result, string text)
        {
            if (string.IsNullOrEmpty(text)) return;
            if (text[0] == '?') text = text.Substring(1);
            foreach (string pair in text.Split('&'))
            {
                if (pair.Length == 0) continue;
                int eq = pair.IndexOf('=');
                string name = Decode(eq < 0 ? pair : pair.Substring(0, eq));
                string value = eq < 0 ? "" : Decode(pair.Substring(eq + 1));
                string old;
                if (!result.TryGetValue(name, out old) || string.IsNullOrEmpty(old)) result[name] = value;
            }
        }

        static string Decode(string s)
        {
            try { return Uri.UnescapeDataString(s.Replace('+', ' ')); }
            catch (Exception) { return s; }
        }
    }
}
