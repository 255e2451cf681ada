// Stands in for the Facebook SDK for Unity (Facebook.Unity): sign-in, feed share and app requests, answered locally; a share or request prints its line.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    /// <summary>
    /// Copies the shape of the SDK's result types and entry points but answers every call at once
    /// from the Stub fields. Sign-in succeeds with StubUser's token unless StubLoginError is set or
    /// StubUser is null. Share and request dialogs succeed or cancel according to
    /// StubDialogsSucceed and number their ids from one shared counter. Each call is appended to
    /// StubCalls.
    /// </summary>
    public static class AppEventName
    {
        public const string CompletedRegistration = "fb_mobile_complete_registration";
        public const string AchievedLevel = "fb_mobile_level_achieved";
    }

    public static class AppEventParameterName
    {
        public const string RegistrationMethod = "fb_registration_method";
        public const string Level = "fb_level";
    }

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IShareResult : IResult
    {
        string PostId { get; }
    }

    public interface IAppRequestResult : IResult
    {
        string RequestID { get; }
        IEnumerable<string> To { get; }
    }

    public class AccessToken
    {
        public AccessToken(string tokenString, string userId)
        {
            TokenString = tokenString;
            UserId = userId;
        }

        public string TokenString { get; private set; }
        public string UserId { get; private set; }
    }

    /// <summary>
    /// The SDK's entry point. Nothing leaves the process: sign-in hands out the stub user's token
    /// (the profile itself comes from the web API), dialogs answer at once.
    /// Members whose names start with Stub exist only in this stand-in.
    /// </summary>
    public static class FB
    {
        /// <summary>Stub only: the user a sign-in gives. Null makes the user cancel the sign-in dialog.</summary>
        public static FBStubUser StubUser = FBStubUser.Default;
        /// <summary>Stub only: when set, sign-in fails with this error text.</summary>
        public static string StubLoginError;
        /// <summary>Stub only: false makes the user cancel the share and request dialogs.</summary>
        public static bool StubDialogsSucceed = true;
        /// <summary>Stub only: every SDK call made, as "Method arg1 arg2 ...".</summary>
        public static readonly List<string> StubCalls = new List<string>();
        /// <summary>Stub only: restores the defaults above and logs out.</summary>
        public static void StubReset()
        {
            StubUser = FBStubUser.Default;
            StubLoginError = null;
            StubDialogsSucceed = true;
            StubCalls.Clear();
            IsInitialized = true;
            _token = null;
            _requestCounter = 0;
        }

        private static AccessToken _token;
        private static int _requestCounter;

        /// <summary>True from the start (the stand-in needs no Init); settable by tests.</summary>
        public static bool IsInitialized { get; set; } = true;

        public static bool IsLoggedIn
        {
            get { return _token != null; }
        }

        public static void ActivateApp()
        {
            StubCalls.Add("ActivateApp");
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            StubCalls.Add("LogInWithReadPermissions " + (permissions == null ? string.Empty : string.Join(",", permissions)));
            LoginResult result;
            if (!string.IsNullOrEmpty(StubLoginError))
            {
                result = new LoginResult(StubLoginError, "{\"error\":\"" + StubLoginError.Replace("\"", "'") + "\"}", false, null);
            }
            else if (StubUser == null)
            {
                result = new LoginResult(null, "{\"cancelled\":true}", true, null);
            }
            else
            {
                _token = new AccessToken(StubUser.AccessToken, StubUser.UserId);
                result = new LoginResult(null,
                    "{\"access_token\":\"" + StubUser.AccessToken + "\",\"user_id\":\"" + StubUser.UserId + "\"}", false, _token);
            }
            // The callback runs before this method returns, whereas the SDK answers only once its
            // sign-in dialog has closed.
            if (callback != null) callback(result);
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            // The parameters dictionary is ignored, even in StubCalls, unlike the SDK, which logs
            // it along with the event.
            StubCalls.Add("LogAppEvent " + logEvent + (valueToSum.HasValue ? " " + valueToSum.Value : string.Empty));
        }

        public static void LogOut()
        {
            StubCalls.Add("LogOut");
            _token = null;
        }

        public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription,
            Uri picture, string mediaSource, FacebookDelegate<IShareResult> callback)
        {
            StubCalls.Add("FeedShare " + toId + " " + link + " " + linkName + " " + linkCaption + " " + linkDescription + " " + picture + " " + mediaSource);
            Console.Out.WriteLine("[FB] " + StubCalls[StubCalls.Count - 1]);
            ShareResult result;
            if (StubDialogsSucceed)
            {
                var postId = (StubUser != null ? StubUser.UserId : "0") + "_" + (++_requestCounter);
                result = new ShareResult(null, "{\"post_id\":\"" + postId + "\"}", false, postId);
            }
            else
            {
                result = new ShareResult(null, "{\"cancelled\":true}", true, null);
            }
            if (callback != null) callback(result);
        }

        public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds,
            int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
        {
            var recipients = to == null ? new List<string>() : new List<string>(to);
            // The filters, excludeIds and maxRecipients arguments are ignored here, whereas the
            // SDK passes them on to its request dialog.
            StubCalls.Add("AppRequest " + message + " " + string.Join(",", recipients) + " " + data + " " + title);
            Console.Out.WriteLine("[FB] " + StubCalls[StubCalls.Count - 1]);
            AppRequestResult result;
            if (StubDialogsSucceed)
            {
                var id = (++_requestCounter).ToString();
                var quoted = recipients.ConvertAll(r => "\"" + r + "\"");
                result = new AppRequestResult(null, "{\"request\":\"" + id + "\",\"to\":[" + string.Join(",", quoted) + "]}", false, id, recipients);
            }
            else
            {
                result = new AppRequestResult(null, "{\"cancelled\":true}", true, null, new List<string>());
            }
            if (callback != null) callback(result);
        }

        private class Result : IResult
        {
            public Result(string error, string raw, bool cancelled)
            {
                Error = error;
                RawResult = raw;
                Cancelled = cancelled;
            }

            public string Error { get; private set; }
            public string RawResult { get; private set; }
            public bool Cancelled { get; private set; }
        }

        private class LoginResult : Result, ILoginResult
        {
            public LoginResult(string error, string raw, bool cancelled, AccessToken token) : base(error, raw, cancelled)
            {
                AccessToken = token;
            }

            public AccessToken AccessToken { get; private set; }
        }

        private class ShareResult : Result, IShareResult
        {
            public ShareResult(string error, string raw, bool cancelled, string postId) : base(error, raw, cancelled)
            {
                PostId = postId;
            }

            public string PostId { get; private set; }
        }

        private class AppRequestResult : Result, IAppRequestResult
        {
            public AppRequestResult(string error, string raw, bool cancelled, string requestId, IEnumerable<string> to) : base(error, raw, cancelled)
            {
                RequestID = requestId;
                To = to;
            }

            public string RequestID { get; private set; }
            public IEnumerable<string> To { get; private set; }
        }
    }

    /// <summary>Stub only: the account that the stand-in SDK signs in.</summary>
    public class FBStubUser
    {
        public string UserId;
        public string AccessToken;

        /// <summary>The fixed test user.</summary>
        public static FBStubUser Default
        {
            get { return new FBStubUser { UserId = "100001", AccessToken = "fb-test-token-100001" }; }
        }
    }
}
