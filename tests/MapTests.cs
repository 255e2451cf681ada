/*
 * Drives the map scene the way a player reaches it: boot, record wins straight into user data, set
 * the flags the menu reads, then click Play through the host commands and let the scene settle.
 * Tests read the map's view objects (checkpoint sprites, stars, arrow, gift bags, season
 * background) and the windows opened at entry. EnterAgain leaves for the menu and comes back,
 * which is how the entry-time windows are checked one after another. User data is changed directly
 * wherever the path through the interface is not what is under test, and the class shares
 * LevelTests' server fixture.
 */
using System.IO;
using System.Linq;
using Map;
using UnityEngine;
using Windows;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The map as the host builds it, entered as the game does: the menu's Play with a scored player,
    /// the seasons from the stand-in server.
    /// </summary>
    public class MapTests : TestWorld, IClassFixture<LevelTests.Server>
    {
        /// <summary>
        /// Static, since the static helpers use it; its output is discarded.
        /// </summary>
        static readonly Host.Commands Host = new Host.Commands(TextWriter.Null);

        static void Win(int season, int level)
        {
            // Records a two-star, 100 point win without playing; level 20 is written with the
            // PayWall type, any other with Normal.
            UserDataHolder.EndBattle(new LevelEndData { IsWin = true, Season = season, LevelNumber = level, Type = level == 20 ? LevelType.PayWall : LevelType.Normal, Points = 100, Stars = 2 });
        }

        /// <summary>
        /// Boots, wins the first levels of season 0 with two stars each, and plays into the map.
        /// </summary>
        static MapView EnterMap(int wonLevels, bool isMapTutorPassed = false, int lastPlayedSeason = -1)
        {
            Boot();
            for (int level = 0; level < wonLevels; level++)
                Win(0, level);
            if (isMapTutorPassed)
                Zenject.SceneCompositionRoot.GlobalContainer.Resolve<PlayerPrefsDataHolder<TreeData.Tree17Data>>().Data.PassTutor(Tree.TutorType.Map, SceneId.Map);
            // The action-window flag makes this entry count as a start's first. LastPlayedLevel is
            // 19 when a season is given, else both last-played values are -1.
            UserDataHolder.IsNeedOpenActionWindowAtStart = true;
            UserDataHolder.LastPlayedSeason = lastPlayedSeason;
            UserDataHolder.LastPlayedLevel = lastPlayedSeason < 0 ? -1 : 19;
            Host.Run("click MenuView.PlayButtonClick");
            Host.Run("wait 2");
            // Null if the map is not up after the two-second wait.
            return Object.FindObjectOfType<MapView>();
        }

        /// <summary>
        /// Leaves for the menu and plays into the map again.
        /// </summary>
        static void EnterAgain()
        {
            Host.Run("click MapView.ExitButtonClick");
            Engine.RunFor(2);
            Host.Run("click MenuView.PlayButtonClick");
            Engine.RunFor(2);
        }

        static string Text(TextMeshController text)
        {
            // Reads the TextMesh on the same object, i.e. the text as rendered.
            return text.GetComponent<TextMesh>().text;
        }

        [Fact]
        public void CheckpointsShowOpenedCurrentAndClosedLevelsWithTheirStars()
        {
            MapView view = EnterMap(3);
            var opened = (LevelController)view.Levels[2].LevelController;
            // Three wins: levels 0 to 2 opened, 3 current, 4 closed.
            Assert.Equal(new[] { "CheckpointAvailable", "CheckpointCurrent", "CheckpointUnavailable" },
                new[] { 2, 3, 4 }.Select(i => view.Levels[i].LevelController.Sprite.SpriteName));
            // Index 2 shows 3, since the labels count from one, and two of its three stars are
            // lit.
            Assert.Equal("3", Text(opened.LevelNumber));
            Assert.Equal(new[] { "LevelStar", "LevelStar", "LevelStar_null" }, opened.Stars.Select(star => star.SpriteName));
            // The current level shows no stars; the level 20 paywall shows its sledges.
            Assert.False(((LevelController)view.Levels[3].LevelController).Stars[0].gameObject.activeSelf);
            Assert.True(((PaywallLevelController)view.Levels[20].LevelController).SledgesGroup.activeSelf);
        }

        [Fact]
        public void AnOpenedLevelOpensTheLevelStartWindowWhoseStartLoadsTheLevelAndAClosedOneDoesNothing()
        {
            EnterMap(3);
            // With three wins Level5 is closed, so pressing it opens no window, while Level1 is
            // opened.
            Host.Run("press Level5 MouseClick");
            Engine.RunFor(1);
            Assert.Null(Object.FindObjectOfType<LevelStartWindow>());

            Host.Run("press Level1 MouseClick");
            Engine.RunFor(1);
            Assert.NotNull(Object.FindObjectOfType<LevelStartWindow>());
            Host.Run("click LevelStartWindow.StartButtonClick");
            Engine.RunFor(2);
            Assert.Equal("Game", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            // Starting the level spent one life.
            Assert.Equal(4, UserDataHolder.GetLives());
        }

        [Fact]
        public void AfterAWinTheArrowMovesOnToTheOpenedLevelAndStartsIt()
        {
            // Two wins make level 2 current; winning it opens level 3.
            EnterMap(2);
            Host.Run("press Level2 MouseClick");
            Engine.RunFor(1);
            Host.Run("click LevelStartWindow.StartButtonClick");
            Engine.RunFor(8);
            // The seasons file's third level is won by its first line of three.
            Host.Run("swap 2 2 3 2");
            Engine.RunFor(10);
            Host.Run("click LevelWinWindow.NextButtonClick");
            Engine.RunFor(3);
            MapView view = Object.FindObjectOfType<MapView>();
            // After Next, level 3 is current, the arrow sits on its checkpoint and its start
            // window is open.
            Assert.Equal("CheckpointCurrent", view.Levels[3].LevelController.Sprite.SpriteName);
            Assert.Equal(view.Levels[3].LevelController.transform.localPosition, view.Arrow.transform.localPosition);
            Assert.NotNull(Object.FindObjectOfType<LevelStartWindow>());
        }

        [Fact]
        public void DraggingPastTheTopSwitchesToAnOpenedSeasonAndShowsTheClosedSeasonMessageOtherwise()
        {
            // 21 wins in season 0 open season 1, and with season 0 last played the map starts
            // there.
            MapView view = EnterMap(21, lastPlayedSeason: 0);
            Host.Run("drag -400");
            Engine.RunFor(2);
            Assert.Equal("Season1", view.Background.SpriteName);
            // Season 1's first checkpoint shows 21, so the numbers run on across seasons.
            Assert.Equal("21", Text(((LevelController)view.Levels[0].LevelController).LevelNumber));
            Assert.False(view.ComingSoonGroup.activeSelf);

            // The next drag reaches a season not yet open: the coming-soon group and the
            // closed-season message show.
            Host.Run("drag -400");
            Engine.RunFor(2);
            Assert.True(view.ComingSoonGroup.activeSelf && view.ClosedSeasonMessage.gameObject.activeSelf);
        }

        [Fact]
        public void LivesRefillOnePerPeriodUpToFiveAndThePanelCountsDown()
        {
            EnterMap(1);
            var panel = Object.FindObjectOfType<LivesController>();
            // Reads a panel label by its child's name.
            System.Func<string, string> shown = name => Text(panel.transform.Find(name).GetComponent<TextMeshController>());
            UserDataHolder.CheatSetLives(2);
            // The last life came two periods and 100 s ago.
            UserDataHolder.SetTimer(-1900);
            Engine.RunFor(1.05f);
            Assert.Equal("4", shown("Lives"));
            var left = System.TimeSpan.ParseExact(shown("Timer"), "mm\\:ss", null);
            // The range allows for the frames since SetTimer was called.
            Assert.InRange(left.TotalSeconds, 1698, 1700);
            Engine.RunFor(1);
            // One more second of engine time takes exactly one second off the shown timer.
            Assert.Equal(left.Add(System.TimeSpan.FromSeconds(-1)), System.TimeSpan.ParseExact(shown("Timer"), "mm\\:ss", null));

            // Setting the timer back again refills to five, where the panel shows Full.
            UserDataHolder.SetTimer(-1900);
            Engine.RunFor(1);
            Assert.Equal(5, UserDataHolder.GetLives());
            Assert.True(panel.transform.Find("Full").gameObject.activeSelf);
        }

        [Fact]
        public void TheFirstEntryOfTheDayOffersTheDailyBonusWhoseGiftIsGrantedOnce()
        {
            EnterMap(1, isMapTutorPassed: true);
            int coins = UserDataHolder.GetCoins();
            Assert.NotNull(Object.FindObjectOfType<DailyBonusWindow>());
            Host.Run("click DailyBonusWindow.GetButtonClick");
            Engine.RunFor(1);
            // The first day's gift is the first EVERYDAY_GIFTS entry's count in coins.
            Assert.Equal(coins + Constants.EVERYDAY_GIFTS[0].Count, UserDataHolder.GetCoins());

            // With the flag set again, the same day's second entry stays on the map with no daily
            // bonus window.
            UserDataHolder.IsNeedOpenActionWindowAtStart = true;
            EnterAgain();
            Assert.Equal("Map", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.Null(Object.FindObjectOfType<DailyBonusWindow>());
        }

        [Fact]
        public void WithTheMapHintTappedTheFirstEntryOfTheDayOpensTheBagThenTheDailyBonusAndLaterEntriesTheOffersInTurn()
        {
            // Season 0 won opens the tree and its hint; season 1's 20 stars are its first bag's.
            MapView view = EnterMap(21);
            // Ten two-star wins give season 1 its 20 stars: 10 x 2 = 20.
            for (int level = 0; level < 10; level++)
                Win(1, level);
            tk2dUIItem hint = view.TreeTutor.GetComponentInChildren<tk2dUIItem>();
            Assert.True(hint.gameObject.activeSelf);
            Assert.Null(Object.FindObjectOfType<OpenBagWindow>());
            // After the hint is tapped, the next entry shows the bag window before the daily
            // bonus.
            hint.SimulateClick();

            EnterAgain();
            Host.Run("click OpenBagWindow.OnNextButtonClick");
            Engine.RunFor(1);
            Host.Run("click DailyBonusWindow.GetButtonClick");
            Engine.RunFor(1);
            // Bag 0 of season 1 is marked, and the daily gift data reads -1 once the gift is
            // taken.
            Assert.True(UserDataHolder.CheckBag(1, 0));
            Assert.Equal(-1, UserDataHolder.GetEverdayGiftData());

            // This entry offers an OfferWindow; after it is closed and a new start is flagged, the
            // next entry's offer shows its half-price group.
            EnterAgain();
            Host.Run("click OfferWindow.CloseButtonClick");
            Engine.RunFor(1);
            // The game's next start.
            UserDataHolder.IsNeedOpenActionWindowAtStart = true;
            EnterAgain();
            Assert.True(Object.FindObjectOfType<OfferWindow>().transform.Find("HalfPriceGroup").gameObject.activeSelf);
        }

        [Fact]
        public void AGiftBagOpensAtItsStars()
        {
            // Ten wins at two stars give 20 stars: the first bag is opened and hides its stars,
            // and the second idles at 20 of 40.
            MapView view = EnterMap(10);
            Assert.Equal("GiftBag_opened", view.GiftsBags[0].BagAnimator.CurrentClip.name);
            Assert.False(view.GiftsBags[0].StarsGroup.activeSelf);
            Assert.Equal("GiftBag_idle", view.GiftsBags[1].BagAnimator.CurrentClip.name);
            Assert.Equal("20/40", Text(view.GiftsBags[1].StarsLabel));
        }

        [Fact]
        public void AQueuedRewardShowsOnTheRewardsPanel()
        {
            EnterMap(1);
            // A queued two-life reward lights only the life group, and the panel hides within
            // about four seconds.
            Zenject.SceneCompositionRoot.GlobalContainer.Resolve<IRewardsController>().AddRewardToQueue(RewardType.Life, 2);
            Engine.RunFor(1);
            var panel = Zenject.SceneCompositionRoot.GlobalContainer.Resolve<RewardsPanel>();
            Assert.True(panel.transform.Find("LifeGroup").gameObject.activeSelf);
            Assert.False(panel.transform.Find("CoinsGroup").gameObject.activeSelf);
            Engine.RunFor(3);
            Assert.False(panel.gameObject.activeSelf);
        }

        [Fact]
        public void ARewardSavedInAnEarlierSessionShowsAtStartAndTheQueueGoesOn()
        {
            // Rewards written to PlayerPrefs before Boot are read at start, so the panel shows the
            // saved life at once.
            var saved = new PlayerPrefsDataHolder<RewardsData>();
            saved.Data.RewardsQueue.Add(new RewardData(RewardType.Life, 2));
            saved.WriteData();
            Boot();
            var panel = Zenject.SceneCompositionRoot.GlobalContainer.Resolve<RewardsPanel>();
            Assert.True(panel.transform.Find("LifeGroup").gameObject.activeSelf);
            Engine.RunFor(2);
            // Added after the saved reward has had two seconds; the panel must still show it, so
            // the queue goes on.
            Zenject.SceneCompositionRoot.GlobalContainer.Resolve<IRewardsController>().AddRewardToQueue(RewardType.Coins, 10);
            Engine.RunFor(1);
            Assert.True(panel.gameObject.activeSelf);
            Assert.True(panel.transform.Find("CoinsGroup").gameObject.activeSelf);
        }

        [Fact]
        public void TheOfferWallShowsTheServersBannersAndATapOnOneOpensItsAddress()
        {
            EnterMap(1);
            Host.Run("click MapView.OfferWallButtonClick");
            Engine.RunFor(1);
            // The stand-in server's offer wall has a big and a small banner.
            Assert.Equal(new[] { "Big0", "Small0" }, Object.FindObjectsOfType<OfferWallBanner>().Select(banner => banner.name).OrderBy(name => name));
            // A drag from and to the same point acts as a tap on the banner, whose address the
            // stub records in LastOpenedUrl.
            Host.Run("drag 0 -150 0 -150");
            Assert.Equal("http://example.com/fourth-game", Application.LastOpenedUrl);
        }
    }
}
