// Stands in for the VK plugin for Unity (com.playGenesis.VkUnityPlugin): SDK sign-in answered locally; API calls go to the web API over WWW.
using System;
using System.Collections.Generic;

namespace com.playGenesis.VkUnityPlugin
{
    /// <summary>
    /// The plugin's entry point. Sign-in hands out the stub user's token at once; Call sends the
    /// request to VK's web API, or answers from a test's stub responder. Members whose names start with
    /// Stub exist only in this stand-in.
    /// </summary>
    public class VkApi
    {
        /// <summary>Stub only: the user a sign-in gives. Null makes the sign-in end in AccessDenied.</summary>
        public static VkStubUser StubUser = VkStubUser.Default;
        /// <summary>Stub only: answers a Call (argument: the request text; result: the response text). Null: the web API answers.</summary>
        public static Func<string, string> StubResponder;
        /// <summary>The web API that Call sends requests to (GAME_HOSTS maps its host to a local server).</summary>
        public const string ApiUrl = "https://api.vk.com/method/";
        /// <summary>Stub only: every request text passed to Call.</summary>
        public static readonly List<string> StubCalls = new List<string>();
        /// <summary>Stub only: restores the defaults above and signs out.</summary>
        public static void StubReset()
        {
            StubUser = VkStubUser.Default;
            StubResponder = null;
            StubCalls.Clear();
            currentToken = null;
            _instance = null;
        }

        private static VkApi _instance;

        public static VkApi VkApiInstance
        {
            get { return _instance ?? (_instance = new VkApi()); }
        }

        /// <summary>The token of the signed-in user; null before sign-in.</summary>
        public static VKToken currentToken;

        public event Action LoggedIn;
        public event Action LoggedOut;
        public event EventHandler<ErrorInfo> AccessDenied;

        public bool IsUserLoggedIn
        {
            get { return currentToken != null; }
        }

        public void Login()
        {
            var user = StubUser;
            if (user == null || string.IsNullOrEmpty(user.AccessToken))
            {
                var denied = AccessDenied;
                if (denied != null) denied(this, new ErrorInfo { error_code = "access_denied", error_msg = "User denied your request" });
                return;
            }
            currentToken = new VKToken { access_token = user.AccessToken, user_id = user.UserId, expires_in = 86400 };
            var handler = LoggedIn;
            if (handler != null) handler();
        }

        public void Logout()
        {
            currentToken = null;
            var handler = LoggedOut;
            if (handler != null) handler();
        }

        /// <summary>
        /// Sends an API request (a method name with its query) to VK's web API over WWW, with the
        /// signed-in user's token, and hands the response to the callback on the player loop.
        /// </summary>
        public void Call(string request, Action<VkResponseRaw, object[]> callback, object[] args)
        {
            StubCalls.Add(request);
            if (StubResponder != null)
            {
                if (callback != null)
                    callback(new VkResponseRaw { text = StubResponder(request), request = request }, args);
                return;
            }
            var www = new UnityEngine.WWW(ApiUrl + request + (request.Contains("?") ? "&" : "?") + "access_token="
                + (currentToken == null ? string.Empty : currentToken.access_token));
            Action poll = null;
            poll = () =>
            {
                if (!www.isDone) return;
                UnityEngine.Engine.RemoveFrameCallback(poll);
                var text = string.IsNullOrEmpty(www.error) ? www.text
                    : "{\"error\":{\"error_code\":0,\"error_msg\":\"" + www.error.Replace("\"", "'") + "\"}}";
                if (callback != null)
                    callback(new VkResponseRaw { text = text, request = request }, args);
            };
            UnityEngine.Engine.AddFrameCallback(poll);
        }
    }

    public class VKToken
    {
        public string access_token;
        public string user_id;
        public int expires_in;
    }

    public class VkResponseRaw
    {
        /// <summary>The response body.</summary>
        public string text;
        /// <summary>The request that gave this response, so it can be sent again.</summary>
        public string request;
    }

    public class ErrorInfo : EventArgs
    {
        public string error_code;
        public string error_msg;
    }

    /// <summary>The "error" part of an API response.</summary>
    public class Error
    {
        /// <summary>The error code as text; null when the response holds no error.</summary>
        public string error_code;
        public string error_msg;

        /// <summary>Reads {"error":{"error_code":..,"error_msg":..}}; never null.</summary>
        public static Error Deserialize(string text)
        {
            var result = new Error();
            try
            {
                var root = new JsonObject.JSON(text);
                if (root.fields.ContainsKey("error"))
                {
                    var error = root.ToJSON("error");
                    if (error.fields.ContainsKey("error_code"))
                        result.error_code = error.ToString("error_code");
                    if (error.fields.ContainsKey("error_msg"))
                        result.error_msg = error.ToString("error_msg");
                }
            }
            catch (FormatException)
            {
            }
            return result;
        }

        public override string ToString()
        {
            return "VK error " + error_code + ": " + error_msg;
        }
    }

    /// <summary>Stub only: the account that the stand-in plugin signs in.</summary>
    public class VkStubUser
    {
        public string UserId;
        public string AccessToken;

        /// <summary>The fixed test user.</summary>
        public static VkStubUser Default
        {
            get { return new VkStubUser { UserId = "200001", AccessToken = "vk-test-token-200001" }; }
        }
    }
}
