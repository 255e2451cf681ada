/*
 * Drives the game's pop-up windows end to end inside the test world. Each test calls Boot, then
 * opens a window in one of two ways: through the windows controller, or by publishing the event a
 * menu button would publish. It presses buttons through the host's text commands and checks coins,
 * lives, boosters, open windows or the active scene. WindowTests covers windows that need no
 * network and holds the Open, Click and Windows helpers that ServerWindowTests reuses.
 * ServerWindowTests runs with the LevelTests server fixture, signs in to social networks, loads
 * the Map and Game scenes, and polls with Until where answers arrive over several frames.
 */
using System.IO;
using System.Linq;
using JsonObject;
using UnityEngine;
using Windows;
using Xunit;
using Zenject;

namespace Game.Tests
{
    /// <summary>
    /// Pop-up windows as WindowsController opens them after the start, their buttons pressed as the
    /// host's click command presses them.
    /// </summary>
    public class WindowTests : TestWorld
    {
        /// <summary>
        /// One command host is shared by every test in the class; its output goes to
        /// TextWriter.Null, so only the effects of its commands are checked.
        /// </summary>
        static readonly Host.Commands _host = new Host.Commands(TextWriter.Null);

        /// <summary>
        /// Resolved from the global container on every access instead of being stored, so each test
        /// talks to the controller its own Boot created.
        /// </summary>
        internal static IWindowsController Windows
        {
            get { return SceneCompositionRoot.GlobalContainer.Resolve<IWindowsController>(); }
        }

        internal static void Open(WindowType type, BaseWindowParams @params = null)
        {
            Windows.OpenWindow(type, @params);
            // One second of frames after OpenWindow puts the window in place before the next click
            // or lookup.
            Engine.RunFor(1);
        }

        /// <summary>
        /// Presses the button, then runs a second of frames and the requests it started.
        /// </summary>
        internal static void Click(string target)
        {
            // Targets are written as window class and handler name, for example
            // BuyLivesWindow.BuyButtonClick.
            _host.Run("click " + target);
            _host.Run("wait 1");
        }

        [Fact]
        public void BuyingLivesSpendsEightyCoinsOrWithTooFewOpensTheBank()
        {
            Boot();
            // Lives are set to 1 so that a purchase is possible, and Cheat raises the coins so
            // that the first purchase can be paid.
            UserDataHolder.CheatSetLives(1);
            UserDataHolder.Cheat();
            int coins = UserDataHolder.GetCoins();
            // Publishing LivesButtonClicked opens the BuyLives window the way the lives button
            // does, and the frame that follows shows it.
            EventPublisher.Publish(new global::Events.LivesButtonClicked());
            Engine.RunFor(1);
            Click("BuyLivesWindow.BuyButtonClick");
            // A paid purchase refills the lives from 1 to 5, takes 80 coins and closes the window.
            Assert.Equal(5, UserDataHolder.GetLives());
            Assert.Equal(coins - 80, UserDataHolder.GetCoins());
            Assert.False(Windows.IsWindowOpened(WindowType.BuyLives));

            UserDataHolder.CheatSetLives(1);
            // Paying the balance minus 79 leaves exactly 79 coins, one short of the 80 price:
            // lives stay at 1 and the Bank window opens instead.
            UserDataHolder.Pay(UserDataHolder.GetCoins() - 79);
            EventPublisher.Publish(new global::Events.LivesButtonClicked());
            Engine.RunFor(1);
            Click("BuyLivesWindow.BuyButtonClick");
            Assert.Equal(1, UserDataHolder.GetLives());
            Assert.True(Windows.IsWindowOpened(WindowType.Bank));
        }

        [Fact]
        public void UnpaidBankPurchaseGrantsNothingAndShowsTheFailure()
        {
            Boot();
            // No purchase is answered here, so the balance must be unchanged after the click.
            int coins = UserDataHolder.GetCoins();
            EventPublisher.Publish(new global::Events.BankButtonClicked());
            Engine.RunFor(1);
            Click("BankOfferPackage.PurchaseButtonClick");
            Assert.Equal(coins, UserDataHolder.GetCoins());
            Assert.True(Windows.IsWindowOpened(WindowType.NoConnection));
            // Dump lists the scene objects; the instantiated NoConnection window must appear among
            // them, not only be recorded by the controller.
            Assert.Contains("NoConnectionWindow(Clone)", Host.Commands.Dump());
        }

        [Fact]
        public void BoosterPackIsPaidForAndItsBoostersQueued()
        {
            Boot();
            UserDataHolder.Cheat();
            int coins = UserDataHolder.GetCoins(), boosters = UserDataHolder.GetBonus(BonusType.Line);
            bool closed = false;
            // The window's callback receives a bool, which is stored so the test can see that the
            // window reported its close.
            Open(WindowType.BuyBonus, new BuyBonusWindowParams(BonusType.Line, done => closed = done));
            Click("BuyBonusWindow.BuyFirstPackageButtonClick");
            // The first package of Line boosters costs 290 coins, and the Line booster count must
            // rise.
            Assert.Equal(coins - 290, UserDataHolder.GetCoins());
            Assert.True(UserDataHolder.GetBonus(BonusType.Line) > boosters);
            Assert.True(closed);
        }

        [Fact]
        public void OfferPurchaseClosesTheWindowWithoutItsCallbackAndUnpaidShowsTheFailure()
        {
            Boot();
            bool called = false;
            Open(WindowType.Offer, new OfferWindowParams(OfferType.Double, () => called = true, ActionWindowCallReason.AppStart));
            // The Double offer must show its amount label before anything is pressed.
            Assert.Contains("TextMesh \"750+750\"", Host.Commands.Dump());
            Click("OfferWindow.GetButtonClick");
            // A failed purchase closes the offer without invoking the callback passed in its
            // params, and opens NoConnection.
            Assert.False(called);
            Assert.False(Windows.IsWindowOpened(WindowType.Offer));
            Assert.True(Windows.IsWindowOpened(WindowType.NoConnection));
        }

        [Fact]
        public void PaywallWithTooFewCoinsSendsToTheBankForTheSeason()
        {
            Boot();
            // Without Cheat the balance is the one Boot leaves, which the test expects to be too
            // low for season 1, so the click ends in the Bank.
            Open(WindowType.Paywall, new PaywallWindowParams(1, PaywallWindowCallReason.FromMap));
            Click("PaywallWindow.BuyButtonClick");
            Assert.False(UserDataHolder.IsSeasonOpened(1));
            Assert.True(Windows.IsWindowOpened(WindowType.Bank));
        }

        [Fact]
        public void HelpReportWritesToSupportAndRateRemembersThePress()
        {
            Boot();
            Open(WindowType.Help);
            Click("HelpWindow.ReportButtonClick");
            // Application.LastOpenedUrl records the last address opened; only the start of the
            // mail link and its subject are checked.
            Assert.StartsWith("mailto:apple.support@support.example?subject=Merry%20Christmas", Application.LastOpenedUrl);

            // The rate window is given no callback here.
            Open(WindowType.RateApp, new RateAppWindowParams(null));
            Click("RateAppWindow.RateButtonClick");
            Assert.True(ViralController.IsAppRatePressed());
            Assert.False(Windows.IsWindowOpened(WindowType.RateApp));
        }

        [Fact]
        public void RewardedAdFromTheAdWindowGivesTenCoins()
        {
            Boot();
            int coins = UserDataHolder.GetCoins();
            Open(WindowType.Ad);
            Click("AdWindow.GetButtonClick");
            // A completed rewarded ad adds exactly 10 coins and closes the Ad window.
            Assert.Equal(coins + 10, UserDataHolder.GetCoins());
            Assert.False(Windows.IsWindowOpened(WindowType.Ad));
        }

        [Fact]
        public void QuestRewardIsPaidOnceTheTenthLevelIsPassed()
        {
            Boot();
            // Sets up the level progress the first quest needs before the quest window is opened.
            UserDataHolder.CheatOpenLevel(1, 10, false);
            int coins = UserDataHolder.GetCoins();
            Open(WindowType.Quest);
            // The available quest shows its active button and hides its inactive one.
            var quest = Object.FindObjectOfType<QuestWindow>().QuestsData[0];
            Assert.True(quest.ActiveButton.activeSelf);
            Assert.False(quest.InactiveButton.activeSelf);
            Click("QuestWindow.GetRewardButtonClick");
            Assert.Equal(coins + 500, UserDataHolder.GetCoins());
            // Reopening the window and pressing again must leave the balance at +500, which shows
            // that the reward is paid once.
            Open(WindowType.Quest);
            Click("QuestWindow.GetRewardButtonClick");
            Assert.Equal(coins + 500, UserDataHolder.GetCoins());
        }

        [Fact]
        public void ClosingTheCrossPromoWindowRunsItsCallbackAndClearsTheBackground()
        {
            Boot();
            bool called = false;
            // A bare sprite serves as the banner the params carry.
            var banner = new GameObject("Banner").AddComponent<tk2dSprite>();
            // The JSON carries the ProjectSlug and Url keys the params read.
            Open(WindowType.CrossPromo, new CrossPromoWindowParams(new JSON("{\"ProjectSlug\":\"p\",\"Url\":\"https://promo.example/app\"}"), banner, () => called = true));
            Click("CrossPromoWindow.CloseButtonClicked");
            Assert.True(called);
            // Once the window closes, the collider on the shared WindowsView background must be
            // off.
            Assert.False(Object.FindObjectOfType<WindowsView>().Background.GetComponent<BoxCollider>().enabled);
        }

        /// <summary>
        /// Static, because EventSubscriptions.Add receives only the handler type and the test never
        /// holds the instance; each test resets it.
        /// </summary>
        static int _removals;

        class RemovalCounter : IEventHandler<global::Events.Tree.TreeRemoveAllApplyEvent>
        {
            public void Handle(global::Events.Tree.TreeRemoveAllApplyEvent @event) { _removals++; }
        }

        [Fact]
        public void RemoveAllWindowPublishesTheRemovalOnYesOnly()
        {
            Boot();
            _removals = 0;
            // Subscribed after Boot, so only removals published by this test are counted.
            EventSubscriptions.Add<RemovalCounter>();
            Open(WindowType.TreeRemoveAll);
            Click("TreeRemoveAllWindow.NoButtonClick");
            Open(WindowType.TreeRemoveAll);
            Click("TreeRemoveAllWindow.YesButtonClick");
            // A count of 1 after No and then Yes shows that only Yes publishes the event;
            // afterwards no window is left open.
            Assert.Equal(1, _removals);
            Assert.False(Windows.IsAnyWindowOpened());
        }
        [Fact]
        public void OpenBagWindowRunsItsCallbackWhenClosed()
        {
            Boot();
            bool called = false;
            // The callback is expected to run when the window closes through its next button, and
            // the bag at 0, 0 must then check as true.
            Open(WindowType.OpenBag, new OpenBagWindow.OpenBagWindowParams(0, 20, 0, () => called = true));
            Click("OpenBagWindow.OnNextButtonClick");
            Assert.True(called);
            Assert.True(UserDataHolder.CheckBag(0, 0));
        }
    }

    /// <summary>
    /// Windows that need the stand-in servers: the social networks' and the Game scene's, whose levels they send.
    /// </summary>
    public class ServerWindowTests : TestWorld, IClassFixture<LevelTests.Server>
    {
        /// <summary>
        /// Delegates so that both classes press buttons through the same command host.
        /// </summary>
        static void Click(string target) => WindowTests.Click(target);

        /// <summary>
        /// ID of the VKNodeItem found in the scene, used as the friend the invite window currently
        /// shows.
        /// </summary>
        static string Shown => Object.FindObjectOfType<VKNodeItem>().ID;

        static bool IsOpened(WindowType type) => WindowTests.Windows.IsWindowOpened(type);

        /// <summary>
        /// Frames until the answers came and the condition holds, at most 20 seconds.
        /// </summary>
        static void Until(System.Func<bool> done)
        {
            // FramesUntil can stop at its time limit without the condition holding; the assert
            // turns that case into a test failure.
            FramesUntil(done);
            Assert.True(done());
        }

        [Fact]
        public void AskingForLivesSignsInFirstOkCancelledVkSucceedingThenAsksTheFriends()
        {
            Boot();
            EventPublisher.Publish(new global::Events.LivesButtonClicked());
            Engine.RunFor(1);
            Click("BuyLivesWindow.AskButtonClick");
            // With approval switched off, the web view sign-in started by Ok fails and the window
            // shows its failure group. Approval is switched back on before the VK button is
            // pressed.
            WebViewObject.StubApprove = false;
            Click("AuthorizationWindow.OkButtonClick");
            WebViewObject.StubApprove = true;
            Assert.Contains("FailGroup", Host.Commands.Dump());
            Click("AuthorizationWindow.VkButtonClick");
            Until(() => !IsOpened(WindowType.Authorization));
            Assert.True(SocialController.Instance.IsLogined());

            // Once signed in, asking for lives goes on to friend selection, and the sent requests
            // are recorded in AlreadyRequestedLives.
            Click("BuyLivesWindow.AskButtonClick");
            Click("SelectFriendsWindow.ButtonClick");
            Until(() => !IsOpened(WindowType.SelectFriends));
            Assert.NotEmpty(SocialController.Instance.AlreadyRequestedLives);
        }

        [Fact]
        public void QuestInviteSignsInWithFacebookAndPagesSearchesAndInvitesThenSettingsSignOut()
        {
            Boot();
            WindowTests.Open(WindowType.Quest);
            Click("QuestWindow.InviteFriendsButtonClick");
            Click("AuthorizationWindow.FbButtonClick");
            Until(() => !IsOpened(WindowType.Authorization));
            Click("QuestWindow.InviteFriendsButtonClick");
            // Paging right must show a different friend than the first page.
            string first = Shown;
            Click("InviteWindow.RightButtonClick");
            Assert.NotEqual(first, Shown);
            // Typing "liv" into the search field must narrow the list to friend 100004, with no
            // frames run in between.
            Object.FindObjectOfType<InviteWindow>().GetComponentInChildren<UnityEngine.UI.InputField>().text = "liv";
            Assert.Equal("100004", Shown);
            object invited = null;
            // Kept as object, so null means the callback has not run yet and a bool holds its
            // result.
            SocialController.Instance.OnInviteFinished += (success, data) => invited = success;
            Click("VKNodeItem.ButtonClick");
            Until(() => invited != null);
            Assert.Equal(true, invited);

            // Signing out from the settings reached through the menu must end the social session.
            Click("InviteWindow.CloseButtonClick");
            Click("MenuView.SettingsButtonClick");
            Click("SettingsWindow.LogoutButtonClick");
            Until(() => !SocialController.Instance.IsLogined());
        }

        /// <summary>
        /// Waits for the LivesGift response, which has to arrive before the mail and friend tests
        /// can look at requests and gifts.
        /// </summary>
        static void SignIn(SocialNetworkType network = SocialNetworkType.VK)
        {
            Boot();
            SocialController.Instance.Login(network, null);
            Until(() => SocialController.Instance.Responses.ContainsKey(PostMessageType.LivesGift));
        }

        [Fact]
        public void MailAcceptsTheLivesRequestAndTheLivesGift()
        {
            SignIn();
            UserDataHolder.CheatSetLives(2);
            WindowTests.Open(WindowType.Mail);
            // The signed-in player has two mail entries: a lives request and a lives gift.
            Assert.Equal(2, Object.FindObjectsOfType<MailWindowPanel>().Length);

            Click("MailWindowPanel.ButtonClick");
            Until(() => Object.FindObjectsOfType<MailWindowPanel>().Length == 1);
            Click("MailWindowPanel.ButtonClick");
            Until(() => Object.FindObjectsOfType<MailWindowPanel>().Length == 0);
            // Both entries are accepted, taking the lives from 2 to 3, and the lives request list
            // is emptied.
            Assert.Equal(3, UserDataHolder.GetLives());
            Assert.Empty(SocialController.Instance.Requests[PostMessageType.Lives]);
        }

        [Fact]
        public void ASignedInPlayersLevelStartShowsTheFriendsScoresInItsStrip()
        {
            SignIn();
            // The Map scene is loaded and given two seconds, then a mouse press on Level0 opens
            // the level start window.
            SceneCompositionRoot.GlobalContainer.Resolve<IScenesController>().LoadScene(SceneId.Map, new MapParams());
            Engine.RunFor(2);
            _commands.Run("press Level0 MouseClick");
            // Maria's best on the first level, from the stand-in server's friends' scores.
            Until(() => Host.Commands.Dump().Contains("TextMesh \"5200\""));
        }

        [Fact]
        public void AVkPlayersInviteWindowListsTheFriendsWithoutTheGameAndInvitesThroughVk()
        {
            SignIn();
            // Friends who have the game and those who can be invited are kept apart: 200002 and
            // 200003 against 200004 and 200005.
            Assert.Equal(new[] { "200002", "200003" }, SocialController.Instance.GetAppFriends().Select(f => f.Uid).OrderBy(id => id));
            Assert.Equal(new[] { "200004", "200005" }, SocialController.Instance.GetInvitableFriends().Select(f => f.Uid).OrderBy(id => id));
            SceneCompositionRoot.GlobalContainer.Resolve<IScenesController>().LoadScene(SceneId.Map, new MapParams());
            Engine.RunFor(2);
            _commands.Run("press Level0 MouseClick");
            Engine.RunFor(1);
            Click("FriendsPanel.InviteButtonClick");
            string first = Shown;
            Click("InviteWindow.RightButtonClick");
            // The two pages between them must show both invitable friends, in either order.
            Assert.Equal(new[] { "200004", "200005" }, new[] { first, Shown }.OrderBy(id => id));
            object invited = null;
            SocialController.Instance.OnInviteFinished += (success, data) => invited = success;
            Click("VKNodeItem.ButtonClick");
            Until(() => invited != null);
            Assert.Equal(true, invited);
            // The invite must have gone through VK's authorization page in the web view.
            Assert.Contains(WebViewObject.StubLoadedUrls, url => url.StartsWith("https://oauth.vk.com/authorize?appId="));
        }

        [Fact]
        public void PostcardOfTheSecondPageIsPostedToTheVkWallWithItsLinkAndPaidFor()
        {
            SignIn();
            UserDataHolder.Cheat();
            int coins = UserDataHolder.GetCoins();
            WindowTests.Open(WindowType.Postcards);
            Click("PostcardsWindow.OnNextButtonPressed");
            Click("PostCardSlot.OnMainButtonPressed");
            // A VK postcard from the second page costs 30 coins, and the debit is awaited because
            // posting completes over frames.
            Until(() => UserDataHolder.GetCoins() == coins - 30);
            string state = new System.Net.Http.HttpClient().GetStringAsync("http://" + WWW.HostMap["api.vk.com"] + "/stub/state").Result;
            Assert.Contains("https://social.example/vk-app", System.Text.Json.Nodes.JsonNode.Parse(state)["vk"]["wall"].ToJsonString());
        }

        [Fact]
        public void CrossPromoPlayOpensTheBannersAddressOnADeviceWithoutThePromotedApp()
        {
            Boot();
            UserDataHolder.CheatOpenLevel(1, 6, false);
            var promo = SceneCompositionRoot.GlobalContainer.Resolve<CrossPromoController>();
            // ShowCachedBanner is retried every frame until a banner has been cached and the call
            // shows it, then one more frame lets the window appear.
            FramesUntil(() => promo.ShowCachedBanner(null, CrossPromoCallReason.BeforeLives));
            Engine.RunFor(1);
            Click("CrossPromoWindow.PlayButtonClicked");
            Assert.Equal("http://example.com/other-game", Application.LastOpenedUrl);
        }

        /// <summary>
        /// Boots and lets the seasons download finish.
        /// </summary>
        static void Start()
        {
            Boot();
            // One second after Boot lets the seasons download finish before a level is loaded.
            _commands.Run("wait 1");
        }

        /// <summary>
        /// Starts the level of season 0 as the level start window does, with one seed for its refills.
        /// </summary>
        static void Play(int level)
        {
            SceneCompositionRoot.GlobalContainer.Resolve<IScenesController>()
                .LoadScene(SceneId.Game, new GameParams(0, level, LevelType.Normal, LevelStartCallType.FromMap));
            // Six seconds let the Game scene load. The random seed is set only afterwards, so
            // refills after the first swap are the same on every run.
            Engine.RunFor(6);
            UnityEngine.Random.InitState(1);
        }

        /// <summary>
        /// Second command host, used by Start, Play, Run and the press commands of this class.
        /// </summary>
        static readonly Host.Commands _commands = new Host.Commands(TextWriter.Null);

        /// <summary>
        /// Runs a command, then advances the engine by the given number of seconds so that
        /// animations and any window they open can follow.
        /// </summary>
        static void Run(string command, float seconds)
        {
            _commands.Run(command);
            Engine.RunFor(seconds);
        }

        static string Moves => Object.FindObjectOfType<MovesView>().MovesText.Text;

        static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

        [Fact]
        public void FiveMovesAreBoughtForSeventyCoins()
        {
            Start();
            Play(3);
            UserDataHolder.Cheat();
            int coins = UserDataHolder.GetCoins();
            // On level 3 this swap uses up the moves, and after three seconds the buy-moves window
            // is up.
            Run("swap 2 2 3 2", 3);
            Click("BuyMovesWindow.BuyLivesButtonClick");
            // The purchase adds 5 moves and costs 70 coins.
            Assert.Equal("5", Moves);
            Assert.Equal(coins - 70, UserDataHolder.GetCoins());
        }

        [Fact]
        public void PaywallLevelLostRestartedAndLeftForTheMapThenTheSeasonOpensFreeOnceAndForCoinsAfter()
        {
            Start();
            UserDataHolder.Cheat();
            int coins = UserDataHolder.GetCoins();
            WindowTests.Open(WindowType.Paywall, new PaywallWindowParams(0, PaywallWindowCallReason.FromMap));
            // The paywall's play button starts a level with 25 moves, and six seconds let the Game
            // scene load.
            Run("click PaywallWindow.PlayButtonClick", 6);
            Assert.Equal("25", Moves);
            Click("GameView.ExitButtonClick");
            Click("LevelExitWindow.ExitButtonClick");
            // Leaving the level through the exit window counts as the first paywall loss, and
            // restarting from the defeat window keeps the player in the Game scene.
            Assert.True(UserDataHolder.IsFirstPaywallLostBy());
            Run("click LevelDefeatWindow.RestartButtonClick", 6);
            Assert.False(IsOpened(WindowType.LevelDefeat));
            Assert.Equal("Game", Scene);

            Click("GameView.ExitButtonClick");
            Click("LevelExitWindow.ExitButtonClick");
            Run("click LevelDefeatWindow.CloseWindowButtonClick", 3);
            Assert.Equal("Map", Scene);
            // A click on season 0 now offers it for free. A click on season 1 afterwards costs 150
            // coins.
            EventPublisher.Publish(new global::Events.MapEvents.LevelClicked(0, 20));
            Engine.RunFor(1);
            Click("PaywallWindow.GetForFreeButtonClick");
            Assert.True(UserDataHolder.IsSeasonOpened(0));
            EventPublisher.Publish(new global::Events.MapEvents.LevelClicked(1, 20));
            Engine.RunFor(1);
            Click("PaywallWindow.BuyButtonClick");
            Assert.True(UserDataHolder.IsSeasonOpened(1));
            Assert.Equal(coins - 150, UserDataHolder.GetCoins());
        }

        [Fact]
        public void WonLevelRestartsThenNextOpensTheChampionWhoseShareLeadsToTheMap()
        {
            SignIn(SocialNetworkType.FB);
            // The friends' best score for level 2 of season 0 is fetched and cached before play
            // starts.
            SocialController.Instance.GetFriendsBestScore(0, 2);
            Until(() => SocialController.Instance.GetFriendsBestScoreCache(0, 2) != null);
            Play(2);
            // On level 2 this one swap wins, and ten seconds cover the win animation; after a
            // restart the counter is back at 5 moves.
            Run("swap 2 2 3 2", 10);
            Run("click LevelWinWindow.RestartButtonClick", 6);
            Assert.Equal("5", Moves);
            Run("swap 2 2 3 2", 10);
            Click("LevelWinWindow.NextButtonClick");
            Assert.True(IsOpened(WindowType.Champion));
            Click("ChampionWindow.ShareButtonClick");
            Until(() => Scene == "Map");
        }

        [Fact]
        public void FirstWinOfLevelNineteenOpensTheRateWindowWhoseCloseGoesOnToTheMap()
        {
            Start();
            Play(19);
            // The task controller lives in the Game scene's own container, reached through the
            // GameInstaller's SceneCompositionRoot. WinGame ends the level as won without any
            // swaps.
            Object.FindObjectOfType<GameInstaller>().GetComponent<SceneCompositionRoot>().Container.Resolve<ITaskController>().WinGame();
            Engine.RunFor(3);
            Click("LevelWinWindow.NextButtonClick");
            // The rate window opens before the scene changes, and closing it then moves on to the
            // Map.
            Assert.True(IsOpened(WindowType.RateApp));
            Assert.Equal("Game", Scene);
            Click("RateAppWindow.CloseButtonClick");
            Until(() => Scene == "Map");
        }
    }
}
