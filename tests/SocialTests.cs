/*
 * Runs sign-in, sign-out, progress merging, gift and request acceptance, friends' scores and wall
 * posts through the booted game's SocialController against a local server process started for each
 * test on a free loopback port, with its state kept in a temporary file. The constructor points
 * Resources at the source folder, clears the state file, starts the server, resets the VK and
 * Facebook plugin state and boots the game. The explicit Dispose undoes this in the same order.
 * Every callback-driven call is made blocking by storing its result in a captured local and
 * stepping frames with Wait until that local is set. Several tests read the server's stored state
 * back over HTTP to check what was uploaded.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text.Json.Nodes;
using com.playGenesis.VkUnityPlugin;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Sign-in, sync, mail, friends' scores and wall posts through the booted game's SocialController, signed in with
    /// the VK stand-in (user 200001 unless a test says otherwise), against the stand-in servers as a child process.
    /// </summary>
    public class SocialTests : TestWorld, IDisposable
    {
        /// <summary>
        /// Path.GetTempFileName creates an empty file. The constructor deletes it at once, so only
        /// the path is kept and the file is absent when the server starts; Dispose deletes whatever
        /// the server wrote there.
        /// </summary>
        readonly string _state = Path.GetTempFileName();
        Process _server;
        string _url;

        /// <summary>
        /// CallerFilePath is filled in at compile time with this source file's path, so the folder
        /// is that of the test sources rather than of the build output.
        /// </summary>
        static string Folder([CallerFilePath] string file = null)
        {
            return Path.GetDirectoryName(file);
        }

        public SocialTests()
        {
            Resources.Folder = Path.Combine(Folder(), "..", "src", "Resources");
            File.Delete(_state);
            StartServer();
            // The VK and Facebook plugin state is static and outlives a test, so it is reset
            // before Boot lets the game read it.
            VkApi.StubReset();
            Facebook.Unity.FB.StubReset();
            Boot();
        }

        /// <summary>
        /// Implementing IDisposable explicitly here makes disposal through the interface run this
        /// method rather than TestWorld.Dispose alone. The server is stopped and its host mappings
        /// removed before the engine is reset and the prefs file deleted.
        /// </summary>
        void IDisposable.Dispose()
        {
            StopServers(_server);
            File.Delete(_state);
            VkApi.StubReset();
            Dispose();
        }

        void StartServer()
        {
            _server = StartServers(_state);
            // StartServers has just mapped the game's host names to the new port, so _url must be
            // rebuilt each time the server restarts; the session test relies on this.
            _url = "http://" + WWW.HostMap["game-prod.example"] + "/";
        }

        /// <summary>Frames until the answer came, at most 20 seconds.</summary>
        static T Wait<T>(Func<T> answer) where T : class
        {
            // If 20 seconds pass first, answer is read once more and gives null, so the caller's
            // assertion or dereference fails instead of hanging.
            FramesUntil(() => answer() != null);
            return answer();
        }

        static SocialController Social
        {
            get { return SocialController.Instance; }
        }

        static LoginResponse Login(SocialNetworkType type = SocialNetworkType.VK)
        {
            LoginResponse result = null;
            Social.Login(type, r => result = r);
            return Wait(() => result);
        }

        static void Logout()
        {
            // Typed as object so Wait's class constraint accepts the boxed true.
            object loggedOut = null;
            Social.Logout(() => loggedOut = true);
            Assert.NotNull(Wait(() => loggedOut));
        }

        static object AcceptGift()
        {
            object accepted = null;
            // The handler stores the success flag, so a failed accept makes AcceptGift return
            // false rather than time out.
            Social.OnMessageAccepted += (data, type, isRequest, success) => accepted = success;
            Social.AcceptPost(new InviteData("", "") { UserIds = new[] { "200003" } }, PostMessageType.LivesGift, false);
            return Wait(() => accepted);
        }

        [Fact]
        public void SignInMergesProgressAndGrantsFirstLoginCoinsOnce()
        {
            // Set before Login so the sign-in is as user 200002 instead of the default user.
            VkApi.StubUser = new VkStubUser { UserId = "200002", AccessToken = "vk-test-token-200002" };
            // Coins are read before the win and the sign-in, so the later checks measure only the
            // sign-in grant.
            int coins = UserDataHolder.GetCoins();
            // Local progress: 6000 points and 2 stars on level index 0. The server held 5200
            // points and 3 stars, so the merge keeps 6000 points and 3 stars.
            UserDataHolder.EndBattle(new LevelEndData { IsWin = true, Season = 0, LevelNumber = 0, Type = LevelType.Normal, Points = 6000, Stars = 2 });

            Assert.Equal(10, Login().Code);
            Assert.Equal("200002", Social.GetCurrentCashedSocialProfile().Uid);
            // The server held 5200 points and 3 stars on level 1 and 3100 points on level 2.
            Assert.Equal(6000, UserDataHolder.GetScoreForLevel(0, 0));
            Assert.Equal(3, UserDataHolder.GetStarsForLevel(0, 0));
            Assert.Equal(3100, UserDataHolder.GetScoreForLevel(0, 1));
            // The first sign-in adds 300 coins.
            Assert.Equal(coins + 300, UserDataHolder.GetCoins());
            // The server's state is keyed by user id; the local 6000 points must have been
            // uploaded.
            JsonNode player = JsonNode.Parse(new HttpClient().GetStringAsync(_url + "stub/state").Result)["players"]["200002"];
            Assert.Equal("Maria Ivanova", player["first_name"] + " " + player["last_name"]);
            Assert.Equal(6000, (int) player["levels_complete"]["0"]["levels"]["0"]["score"]);

            // Signing out and in again must not grant the 300 coins a second time.
            Logout();
            Assert.Equal(10, Login().Code);
            Assert.Equal(coins + 300, UserDataHolder.GetCoins());
        }

        [Fact]
        public void FacebookSignInAndSignOutRequestedAsTheWindowsDoComplete()
        {
            LoginResponse login = null;
            object loggedOut = null;
            // Both handlers are attached before publishing, because the event-bus request returns
            // nothing and its results arrive only through these events.
            Social.OnLoginFinished += r => login = r;
            Social.OnLogoutFinished += () => loggedOut = true;

            EventPublisher.Publish(new global::Events.SocialLoginRequested(SocialNetworkType.FB));
            Assert.Equal(10, Wait(() => login).Code);
            Assert.Equal("John Smith", Social.GetCurrentCashedSocialProfile().Name);
            Assert.Equal(new[] { "100002" }, Social.GetAppFriends().ConvertAll(f => f.Uid));

            EventPublisher.Publish(new global::Events.SocialLogoutRequested());
            Assert.NotNull(Wait(() => loggedOut));
            // After sign-out both flags are false, so a later start does not sign in again by
            // itself.
            Assert.False(Social.IsLogined());
            Assert.False(Social.WasLoginedBefore());
        }

        [Fact]
        public void OkSignInGetsProfileAndFriendsAndSyncsProgressSignOutClearsIt()
        {
            // A local win of 3000 points on level index 0, made before signing in with OK.
            UserDataHolder.EndBattle(new LevelEndData { IsWin = true, Season = 0, LevelNumber = 0, Type = LevelType.Normal, Points = 3000, Stars = 2 });

            Assert.Equal(10, Login(SocialNetworkType.OK).Code);
            Assert.Equal("Svetlana Volkova", Social.GetCurrentCashedSocialProfile().Name);
            Assert.Equal(new[] { "300002" }, Social.GetAppFriends().ConvertAll(f => f.Uid));
            Assert.Equal(new[] { "300003" }, Social.GetInvitableFriends().ConvertAll(f => f.Uid));
            // The server held 2500 points on level 2; it gets the 3000 won here on level 1.
            Assert.Equal(2500, UserDataHolder.GetScoreForLevel(0, 1));
            // The uploaded player is stored under the OK user id with type "ok", holding the local
            // 3000 points.
            JsonNode player = JsonNode.Parse(new HttpClient().GetStringAsync(_url + "stub/state").Result)["players"]["300001"];
            Assert.Equal("ok", (string) player["type"]);
            Assert.Equal(3000, (int) player["levels_complete"]["0"]["levels"]["0"]["score"]);

            Logout();
            Assert.False(Social.IsLogined());
            Assert.Empty(Social.GetAppFriends());
            // Sign-out also removes the OK key from PlayerPrefs.
            Assert.False(PlayerPrefs.HasKey(OKMobileAdapter.OK_KEY));
        }

        [Fact]
        public void OkWallPostReportsSuccess()
        {
            Assert.Equal(10, Login(SocialNetworkType.OK).Code);
            object posted = null;
            Social.OnPostFinished += (success, data) => posted = success;

            // PostWallNoCallback takes no callback, so the result is read only from
            // OnPostFinished.
            Social.PostWallNoCallback(new PostWallData("I won!", "Level 1", Constants.APP_LINK_OK, ""));

            Assert.Equal(true, Wait(() => posted));
        }

        [Fact]
        public void AcceptedLivesGiftRestoresALife()
        {
            Assert.Equal(10, Login().Code);
            // Lives are set to 2 so that the restored life shows as 3.
            UserDataHolder.CheatSetLives(2);

            Assert.Equal(true, AcceptGift());
            Assert.Equal(3, UserDataHolder.GetLives());
            // The accepted gift is removed from the pending responses.
            Assert.Empty(Social.Responses[PostMessageType.LivesGift]);
        }

        [Fact]
        public void AcceptedLivesRequestSendsTheFriendALife()
        {
            Assert.Equal(10, Login().Code);
            object accepted = null;
            Social.OnMessageAccepted += (data, type, isRequest, success) => accepted = success;

            // Accepts a lives request from user 200002.
            Social.AcceptPost(new InviteData("", "") { UserIds = new[] { "200002" } }, PostMessageType.Lives, true);

            Assert.Equal(true, Wait(() => accepted));
            Assert.Empty(Social.Requests[PostMessageType.Lives]);
            JsonNode friend = JsonNode.Parse(new HttpClient().GetStringAsync(_url + "stub/state").Result)["players"]["200002"];
            // The friend's stored state now holds a get_life response from 200001, the signed-in
            // user.
            Assert.Equal("200001", (string) friend["responses"]["get_life"][0]["ppid"]);
        }

        [Fact]
        public void VkHelpRequestAsksEachFriendInTurnAndReportsTheEnd()
        {
            Assert.Equal(10, Login().Code);
            object asked = null;

            // The VK adapter comes from the integration controller in the global container. The
            // test waits only for its callback to receive true.
            Zenject.SceneCompositionRoot.GlobalContainer.Resolve<IIntegrationController>().GetVkModileAdapter().StartRequestHelpQuery(once => asked = once);

            Assert.Equal(true, Wait(() => asked));
        }

        [Fact]
        public void SessionLostByTheServerIsSignedInAgainAndTheAcceptReplayed()
        {
            Assert.Equal(10, Login().Code);
            // A restarted server knows no session and answers error 2.
            StopServers(_server);
            StartServer();

            Assert.Equal(true, AcceptGift());
        }

        [Fact]
        public void FriendsBestScoresAreCached()
        {
            Assert.Equal(10, Login().Code);
            FriendsBestScore scores = null;
            Social.OnGetFriendsBestScore += s => scores = s;

            Social.GetFriendsBestScore(0, 0);

            // Friends' best scores for season 0, level 0 arrive in order: 5200, then 2400.
            Assert.Equal(new[] { 5200, 2400 }, Wait(() => scores).LevelInfo.ConvertAll(i => i.Score));
            // The cache is read without another wait, so it must already hold the list the request
            // filled.
            Assert.Equal(new[] { "200002", "200003" }, Social.GetFriendsBestScoreCache(0, 0).LevelInfo.ConvertAll(i => i.Uid));
        }

        [Fact]
        public void WallPostReportsSuccess()
        {
            Assert.Equal(10, Login().Code);
            object posted = null;
            Social.OnPostFinished += (success, data) => posted = success;

            // No link is given, only an image address.
            Social.PostWallNoCallback(new PostWallData("I won!", "Level 1", "", "https://imageproxy.example/win.png"));

            Assert.Equal(true, Wait(() => posted));
        }

        [Fact]
        public void ServerTimeoutFailsTheSignIn()
        {
            // Set on the request prefab rather than on an instance, so every request instantiated
            // from it afterwards has a zero timeout.
            UnityEngine.Object.FindObjectOfType<RequestView>().RequestPrefab.GetComponent<RequestObject>().timeOut = 0;

            // The test expects code -11 when the sign-in request times out, and the user stays
            // signed out.
            Assert.Equal(-11, Login().Code);
            Assert.False(Social.IsLogined());
            Assert.False(Social.WasLoginedBefore());
        }
    }

    /// <summary>
    /// Rule tests that need neither a server nor a booted game.
    /// </summary>
    public class SocialRuleTests : TestWorld
    {
        [Fact]
        public void CrossPromoEventCarriesTheFormatCode()
        {
            // StubSent is static, so it is cleared to let Assert.Single see only this test's
            // event.
            EventTracker.StubSent.Clear();
            // DispatchProxy builds an IIntegrationController whose calls go to
            // PaymentTests.Recorder, so the controller is built without the game's integration.
            var analytics = new CrossPromoAnalyticsController(System.Reflection.DispatchProxy.Create<IIntegrationController, PaymentTests.Recorder>());
            // The second JSON's Format.Code is the value the show event must carry as format_code.
            analytics.Initialize(new JsonObject.JSON("{}"), new JsonObject.JSON("{\"ID\":7,\"Format\":{\"Code\":\"mobile-popup-portrait-960\"}}"));

            analytics.SendShowEvent();

            Assert.Equal("mobile-popup-portrait-960", new JsonObject.JSON(Assert.Single(EventTracker.StubSent)).ToString("format_code"));
        }

        [Fact]
        public void LivesRequestOfLastYearNoLongerBlocks()
        {
            var data = PlayerPrefsSaver.ReadViralData();
            // Formatted with TIME_PATTERN so ViralController reads it as a date one year back.
            // Initialize is called after the write so it loads this value.
            data.LastLiveRequestTime = DateTime.Now.AddYears(-1).ToString(ViralDataModel.FriendRequestData.TIME_PATTERN);
            PlayerPrefsSaver.WriteViralData(data);
            new ViralController().Initialize();

            Assert.True(ViralController.IsCanSendLiveRequestNow());
        }
    }
}
