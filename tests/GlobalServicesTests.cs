/*
 * Runs each global service controller on its own in a small container built by
 * SceneCompositionRoot.Run, and checks what reaches the stubbed platform side: the event tracker
 * and Adjust, the ad show result, the local notification plugin and the windows controller. Each
 * collaborator a controller needs is either a new component on a fresh GameObject or a
 * DispatchProxy Recorder that logs its calls. A scenario binds its services, loads options and
 * user data where the controller reads them, drives the engine, then asserts on the stubs' static
 * lists or the recorders' Calls. Dispose puts the static ad result back after each test.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using JsonObject;
using LocalNotifications;
using Payment;
using UnityEngine;
using UnityEngine.Advertisements;
using Windows;
using Xunit;
using Zenject;
using Recorder = Game.Tests.PaymentTests.Recorder;

namespace Game.Tests
{
    /// <summary>
    /// xUnit builds a new instance of this class for each test and disposes it afterwards, so the
    /// constructor and the explicit Dispose run once per test.
    /// </summary>
    public class GlobalServicesTests : TestWorld, IDisposable
    {
        /// <summary>
        /// Bound as the rewards controller in StartAds; being an instance field, each test gets its
        /// own proxy, so its Calls list holds only that test's grants.
        /// </summary>
        readonly IRewardsController _rewards = DispatchProxy.Create<IRewardsController, Recorder>();

        public GlobalServicesTests()
        {
            // The text assets, found from this file when the build output lies outside the tree.
            Resources.Folder = Path.Combine(SourceFolder(), "..", "src", "Resources");
        }

        /// <summary>
        /// CallerFilePath makes the compiler pass this source file's path, so the result is the
        /// tests folder at build time whatever the working directory is.
        /// </summary>
        static string SourceFolder([CallerFilePath] string file = null)
        {
            return Path.GetDirectoryName(file);
        }

        /// <summary>
        /// The ad result is static and SkippedAdGrantsNothing changes it, so it is reset to
        /// Finished here. An explicit interface member cannot be called by its simple name, so
        /// Dispose() below reaches the inherited Dispose, not this method.
        /// </summary>
        void IDisposable.Dispose()
        {
            Advertisement.StubResult = ShowResult.Finished;
            Dispose();
        }

        /// <summary>
        /// Each call makes a new GameObject named after the component type and adds that one
        /// component, giving the container a live component to bind.
        /// </summary>
        static T View<T>() where T : Component
        {
            return new GameObject(typeof(T).Name).AddComponent<T>();
        }

        /// <summary>
        /// Binds T to one DispatchProxy whose handler is Recorder, so the controller under test can
        /// call T and each call is logged instead of reaching a real service. T has to be an
        /// interface, as DispatchProxy.Create requires.
        /// </summary>
        static void Record<T>(DiContainer container) where T : class
        {
            container.Bind<T>().ToSingleInstance(DispatchProxy.Create<T, Recorder>());
        }

        [Fact]
        public void AnalyticsEventReachesTheTrackerWithItsFields()
        {
            // Both lists are static and fill across tests, so they are emptied first; otherwise
            // Assert.Single and the exact Adjust list would see earlier tests' calls.
            EventTracker.StubSent.Clear();
            Adjust.StubCalls.Clear();
            var view = View<AnalyticsView>();
            // These fields feed the event below: app from IOSAppId, app_version joined as "1.2-34"
            // from the two bundle fields, environment "sandbox" from IsSandbox, and the Adjust
            // launch call from the token.
            view.IOSAppId = "ios-app";
            view.AdjsutIosToken = "adjust-token";
            view.BundleVersion = "1.2";
            view.BundleVersionCode = "34";
            view.IsSandbox = true;
            var container = SceneCompositionRoot.Run(null, new Bindings(c =>
            {
                BindEventBus(c);
                c.Bind<AnalyticsView>().ToSingleInstance(view);
                c.Bind<DeviceIdBridge>().ToSingleInstance(View<DeviceIdBridge>());
                c.Bind<Tree.TreeDecorDataView>().ToSingleInstance(View<Tree.TreeDecorDataView>());
                Record<ISocialController>(c);
                Record<IScenesController>(c);
                Record<IPaymentController>(c);
                Record<IShopController>(c);
                c.Bind<SceneParamsRepository>().ToSingle();
                // BindAllInterfacesToSingle exposes the controller under each interface it
                // implements, which is how IAnalyticsController resolves below.
                c.BindAllInterfacesToSingle<AnalyticsController>();
            }));

            container.Resolve<IAnalyticsController>().SendRunLevelEvent();

            // Assert.Single fails unless exactly one event was sent, and returns that one for
            // parsing.
            var sent = new JSON(Assert.Single(EventTracker.StubSent));
            Assert.Equal(new[] { "1.1", "run", "system", "loading" },
                new[] { sent.ToString("event_id"), sent.ToString("event"), sent.ToString("event_category"), sent.ToString("screen") });
            // The device id and the install time come from the running environment, so they are
            // read back here rather than fixed.
            Assert.Equal(new[] { "ios-app", "1.2-34", "sandbox", SystemInfo.deviceUniqueIdentifier, PlayerPrefs.GetString("install_time") },
                new[] { sent.ToString("app"), sent.ToString("app_version"), sent.ToString("environment"), sent.ToString("idfv_gadid"), sent.ToString("install_time") });
            // The Adjust stub logs each call as one space-joined string; exactly one launch call
            // is expected.
            Assert.Equal(new[] { "appDidLaunch adjust-token Sandbox Info True" }, Adjust.StubCalls);
        }

        /// <summary>
        /// Binds the ads controller with this test's rewards recorder and recording analytics and
        /// stats, then loads options before user data, the order every setup in these tests uses.
        /// Callers change the stub result, if at all, before ShowAd.
        /// </summary>
        IAdsController StartAds()
        {
            var container = SceneCompositionRoot.Run(null, new Bindings(c =>
            {
                BindEventBus(c);
                c.Bind<AsyncProcessor>().ToSingleInstance(View<AsyncProcessor>());
                c.Bind<IRewardsController>().ToSingleInstance(_rewards);
                Record<IAnalyticsController>(c);
                Record<IFBStatController>(c);
                c.BindAllInterfacesToSingle<UnityAdsController>();
            }));
            UserDataHolder.LoadOptions();
            UserDataHolder.LoadUserData();
            return container.Resolve<IAdsController>();
        }

        [Fact]
        public void FinishedAdGrantsTheRewardOnce()
        {
            IAdsController ads = StartAds();
            // Read after StartAds has loaded the user data, so the comparison starts from the
            // loaded balance.
            int coins = UserDataHolder.GetCoins();

            ads.ShowAd();

            Assert.Equal(coins + 10, UserDataHolder.GetCoins());
            // A finished ad both adds 10 coins to user data and calls the rewards controller once
            // with (Coins, 10); the proxy object is a Recorder, so casting through object reaches
            // its Calls, each an array of the call's arguments.
            Assert.Equal(new object[] { RewardType.Coins, 10 }, Assert.Single(((Recorder) (object) _rewards).Calls));
        }

        [Fact]
        public void SkippedAdGrantsNothing()
        {
            IAdsController ads = StartAds();
            int coins = UserDataHolder.GetCoins();
            // Set after StartAds and before ShowAd; Dispose restores Finished for the next test.
            Advertisement.StubResult = ShowResult.Skipped;

            ads.ShowAd();

            Assert.Equal(coins, UserDataHolder.GetCoins());
            Assert.Empty(((Recorder) (object) _rewards).Calls);
        }

        [Fact]
        public void PauseSchedulesMissingLivesAndResumeCancelsAll()
        {
            // Static list, emptied so the final Assert.Empty sees only this test's notifications.
            LocalNotificationPlugin.StubScheduled.Clear();
            SceneCompositionRoot.Run(null, new Bindings(c =>
            {
                BindEventBus(c);
                c.BindAllInterfacesToSingle<NotificationSender>();
                c.Bind<NotificationSenderView>().ToSingleInstance(View<NotificationSenderView>());
                c.Bind<LocalNotificationManager>().ToSingle();
            }));
            UserDataHolder.LoadOptions();
            UserDataHolder.LoadUserData();
            // Three lives, below the five the refill stops at, so a lives reminder has something
            // to announce.
            UserDataHolder.CheatSetLives(3);

            // Pausing with true is what makes the sender schedule; false further down must cancel.
            Engine.Broadcast("OnApplicationPause", true);

            // Reminders go out only when both the pause and the fire time fall within 11:00-20:59.
            DateTime now = DateTime.Now, livesAt = now.AddSeconds(UserDataHolder.GetLiveTimeSpan());
            // Example: paused at 14:00 with lives due two hours later gives 16:00 and daytime
            // true; paused at 20:30 with lives due at 21:10 gives false, since both hours must be
            // 11 to 20.
            bool daytime = now.Hour > 10 && now.Hour < 21 && livesAt.Hour > 10 && livesAt.Hour < 21;
            string lives = LanguageController.GetText(LangElement.LocalNotificationLives);
            // The reminder is found by its localized text, and must exist exactly when daytime
            // holds.
            Assert.Equal(daytime, LocalNotificationPlugin.StubScheduled.Exists(n => n.Message == lives));

            Engine.Broadcast("OnApplicationPause", false);

            // Resuming cancels every scheduled notification, not only the lives one.
            Assert.Empty(LocalNotificationPlugin.StubScheduled);
        }

        /// <summary>
        /// Frames until the preload's delay is over and no request is left in flight.
        /// </summary>
        static void RunUntilLoaded()
        {
            // Runs past the preload's delay first. The loop's step counts frames in a row with no
            // pending WWW request and drops back to zero on any, stopping at three idle frames or
            // after ten seconds of wall time; pending counts 1,0,0,1,0,0,0 stop after the last
            // three zeros.
            Engine.RunFor(1.1f);
            var watch = Stopwatch.StartNew();
            for (int idle = 0; idle < 3 && watch.Elapsed < TimeSpan.FromSeconds(10); idle = WWW.PendingCount == 0 ? idle + 1 : 0)
            {
                // Requests go to a separate server process, so real time has to pass for them to
                // answer; frames alone would spin.
                System.Threading.Thread.Sleep(10);
                Engine.Frame();
            }
        }

        /// <summary>
        /// The controller is bound under its interfaces and as its own class so the test can
        /// resolve the concrete type; the given windows recorder catches each window it opens. It
        /// waits for loading so a cached banner is ready before returning.
        /// </summary>
        CrossPromoController StartCrossPromo(IWindowsController windows)
        {
            var container = SceneCompositionRoot.Run(null, new Bindings(c =>
            {
                BindEventBus(c);
                c.Bind<AsyncProcessor>().ToSingleInstance(View<AsyncProcessor>());
                c.Bind<IWindowsController>().ToSingleInstance(windows);
                Record<ISocialController>(c);
                Record<IAnalyticsController>(c);
                Record<IIntegrationController>(c);
                c.BindAllInterfacesToSingle<CrossPromoController>();
                c.Bind<CrossPromoController>().ToSingle();
                c.Bind<CrossPromoAnalyticsController>().ToSingle();
            }));
            RunUntilLoaded();
            return container.Resolve<CrossPromoController>();
        }

        [Fact]
        public void CachedCrossPromoBannerIsShownOncePerDay()
        {
            // A state file for the server and a fresh persistentDataPath for this run, so no
            // earlier run's cache is found; the finally block deletes both and clears the path.
            string state = Path.GetTempFileName();
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "crosspromo-" + Guid.NewGuid().ToString("N"));
            Process server = StartServers(state);
            try
            {
                UserDataHolder.LoadOptions();
                UserDataHolder.LoadUserData();
                UserDataHolder.CheatOpenLevel(1, 6, false);
                // The same windows recorder goes to both controllers started below, so calls
                // gathers window openings from both.
                var windows = DispatchProxy.Create<IWindowsController, Recorder>();
                var calls = ((Recorder) (object) windows).Calls;
                CrossPromoController promo = StartCrossPromo(windows);

                // The first cached banner shows; after closing its window and loading again, a
                // second one on the same day is refused.
                Assert.True(promo.ShowCachedBanner(null, CrossPromoCallReason.BeforeLives));
                promo.CrossPromoWindowClosed(false);
                RunUntilLoaded();
                Assert.False(promo.ShowCachedBanner(null, CrossPromoCallReason.BeforeLives));

                // The next day the same banner is offered again.
                PlayerPrefs.SetString("CrossPromoLastDay", DateTime.Today.AddDays(-1).ToString("d"));
                // A freshly started controller is used after the stored day is set back in the
                // short date format.
                Assert.True(StartCrossPromo(windows).ShowCachedBanner(null, CrossPromoCallReason.BeforeLives));

                // Exactly two windows were opened, both CrossPromo with ID 101: the first attempt
                // and the next-day one; the refused attempt opened none.
                Assert.Equal(new object[] { WindowType.CrossPromo, WindowType.CrossPromo }, calls.ConvertAll(args => args[0]));
                Assert.Equal(new[] { 101, 101 }, calls.ConvertAll(args => ((CrossPromoWindowParams) args[1]).Json.ToInt("ID")));
            }
            finally
            {
                // Runs even when an assertion failed, so the server is stopped and the temporary
                // files go; the path is nulled for later tests.
                StopServers(server);
                File.Delete(state);
                Directory.Delete(Application.persistentDataPath, true);
                Application.persistentDataPath = null;
            }
        }
    }
}
