// The cross-promo server (GET /v1 on crosspromo.example): the banner list that CrossPromoController and
// OfferWallController parse, and the banner pictures (/stub/promo/<name>.png).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace StandInServer
{
    /// <summary>
    /// GET /v1?clientId=N[&amp;acceptedFormats=CODE,...]&amp;targetLocale=..[&amp;targetAge=..&amp;targetGender=m|f|z] answers
    /// {"ClientInfo":{...,"Id":clientId,"CDNBaseUrl":"//host"},"Banners":[...]} from banners.json, keeping only the banners
    /// whose Format.Code is accepted: acceptedFormats, else the file's "Formats" for the clientId (all banners when neither
    /// names any). "Formats" is not part of the answer. CDNBaseUrl is the request's host, so the
    /// client's "http:" + CDNBaseUrl + DisplayInfo.path comes back here. The file is read on every request.
    /// </summary>
    public class CrossPromo
    {
        public static readonly byte[] BannerPng = SocialApis.AvatarPng;

        readonly string _bannersPath;

        public CrossPromo(string bannersPath)
        {
            _bannersPath = bannersPath;
        }

        public Reply Banners(Dictionary<string, string> q, string host)
        {
            if (!File.Exists(_bannersPath)) return Reply.Json(500, "{\"error\":\"no banners file\"}");
            var root = JsonNode.Parse(File.ReadAllText(_bannersPath), null, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }) as JsonObject;

            string formats, clientId;
            q.TryGetValue("clientId", out clientId);
            HashSet<string> accepted = null;
            if (q.TryGetValue("acceptedFormats", out formats) && !string.IsNullOrEmpty(formats))
                accepted = new HashSet<string>(formats.Split(','), StringComparer.Ordinal);
            else if (clientId != null && J.Obj(root, "Formats")[clientId] is JsonArray clientFormats)
            {
                accepted = new HashSet<string>(StringComparer.Ordinal);
                foreach (JsonNode f in clientFormats) accepted.Add(J.Str(f) ?? "");
            }
            var banners = new JsonArray();
            foreach (JsonNode n in J.Arr(root, "Banners"))
            {
                var format = n["Format"] as JsonObject;
                if (accepted == null || (format != null && accepted.Contains(J.Str(format["Code"]) ?? "")))
                    banners.Add(n.DeepClone());
            }

            var clientInfo = (JsonObject)J.Obj(root, "ClientInfo").DeepClone();
            long id;
            clientInfo["Id"] = long.TryParse(clientId, out id) ? id : 0;
            clientInfo["CDNBaseUrl"] = "//" + host;
            var answer = new JsonObject { ["ClientInfo"] = clientInfo, ["Banners"] = banners };
            return Reply.Json(answer.ToJsonString());
        }
    }
}
