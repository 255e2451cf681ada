/*
 * Drives the Tree17 decorating scene through its view's click handlers, simulated tk2d clicks and
 * host drags, checking toy placement, snapping, removal, cancel, remove-all, the shop, gift
 * stages, quests, the tutorial hint and the map's quest timer. OpenTree with an owned list boots
 * the game, grants the decor and saves a layout before loading the scene. Called with no arguments
 * it only reloads the scene and keeps what earlier steps stored, which is how tests check
 * persistence. Engine.RunFor after each step gives windows and animations frames to finish before
 * the checks. TreeShareTests adds a local server process and a Facebook sign-in to test sharing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tree;
using TreeData;
using UnityEngine;
using Xunit;
using Zenject;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// The Tree17 scene as the host builds it, opened as the map's tree button does.
    /// </summary>
    public class TreeTests : TestWorld
    {
        /// <summary>
        /// Resolved on each use, so it follows the container built by the current boot.
        /// </summary>
        static ITree17DataController Data
        {
            get { return SceneCompositionRoot.GlobalContainer.Resolve<ITree17DataController>(); }
        }

        /// <summary>
        /// Looked up on each use, so it finds the view of the scene as it is after a reload.
        /// </summary>
        static TreeView View
        {
            get { return Object.FindObjectOfType<TreeView>(); }
        }

        static TreeDraggableToy[] Toys
        {
            get { return Object.FindObjectsOfType<TreeDraggableToy>(); }
        }

        /// <summary>
        /// Boots into the menu with the given decor owned and saved on the tree, then opens the tree.
        /// </summary>
        static void OpenTree(TreeDecorKind[] owned = null, params Tree17TreeItemData[] saved)
        {
            // A null owned list means reload only. An empty array still boots, grants nothing and
            // saves an empty layout, because saved is then an empty params array.
            if (owned != null)
            {
                Boot();
                foreach (TreeDecorKind kind in owned)
                    Data.AddDecor(kind, Tree17StoreItemAddReason.ShopBuyCoins);
                Data.SetTreeDecoration(saved.ToList());
            }
            // Loads the scene with fresh TreeParams, as the map's tree button does.
            SceneCompositionRoot.GlobalContainer.Resolve<IScenesController>().LoadScene(SceneId.Tree17, new TreeParams());
            Engine.RunFor(2);
        }

        /// <summary>
        /// Edit mode, the store window, and a drag from its first slot.
        /// </summary>
        static void DragFromStore(float x, float y)
        {
            // ClickTree enters edit mode and StoreButtonClick opens the store; one second of
            // frames lets the window open.
            View.ClickTree();
            View.StoreButtonClick();
            Engine.RunFor(1);
            // Tutor hints are clicked away first, because the store may open with one still shown.
            PassTheTutors();
            // The first slot is the store button furthest to the left by world x.
            Vector3 slot = Object.FindObjectsOfType<TreeWindowStoreButton>().OrderBy(b => b.transform.position.x).First().transform.position;
            Host.Commands.Drag(slot, new Vector2(x, y));
        }

        /// <summary>
        /// A tap on each tutor's hint that shows over the screen, as a player passes them.
        /// </summary>
        static void PassTheTutors()
        {
            // Tutors without a tk2dUIItem are skipped by the null-conditional call. SimulateClick
            // does nothing on an inactive item, so hidden hints stay untouched.
            foreach (TreeTutor tutor in Object.FindObjectsOfType<TreeTutor>())
                tutor.GetComponentInChildren<tk2dUIItem>()?.SimulateClick();
        }

        [Fact]
        public void AToyDraggedOntoTheTreeAndSavedIsThereAfterTheSceneReloads()
        {
            OpenTree(new[] { TreeDecorKind.toy_25 });
            // Drops the toy at (10, 20) inside the tree and saves; the reload must show it at the
            // same position.
            DragFromStore(10, 20);
            View.SaveTreeClick();
            Engine.RunFor(1);

            OpenTree();
            // The test enters edit mode before looking for the toy.
            View.ClickTree();
            Engine.RunFor(1);
            TreeDraggableToy toy = Toys.Single();
            Assert.Equal(TreeDecorKind.toy_25, toy.Kind);
            Assert.Equal(new Vector2(10, 20), (Vector2)toy.transform.position);
        }

        [Fact]
        public void AToyDroppedOutsideSnapsToTheMiddleOfTheNearestEdge()
        {
            OpenTree(new[] { TreeDecorKind.toy_25 });
            // Dropped at (-300, 0), outside the tree's area.
            DragFromStore(-300, 0);
            // The nearest corner is (-250, -350); the edge towards the top (0, 400) is the nearer.
            Assert.Equal(new Vector2(-125, 25), (Vector2)Toys.Single().transform.position);
        }

        [Fact]
        public void AToyDroppedOnTheRemoveButtonGoesBackToTheStore()
        {
            OpenTree(new[] { TreeDecorKind.toy_25 });
            // Dropped at (0, -500), the drop point the test name calls the remove button. No toy
            // remains, and the store offers toy_25 again.
            DragFromStore(0, -500);
            Engine.RunFor(1);
            Assert.Empty(Toys);
            View.StoreButtonClick();
            Engine.RunFor(1);
            Assert.Contains(Object.FindObjectsOfType<TreeWindowStoreButton>(), b => b.Kind == TreeDecorKind.toy_25);
        }

        [Fact]
        public void CancelRestoresTheSavedTree()
        {
            // The saved tree has one toy_25 at the origin, so dragging from (0, 0) picks that toy
            // up.
            OpenTree(new[] { TreeDecorKind.toy_25 }, new Tree17TreeItemData(TreeDecorKind.toy_25, new Vector2(0, 0)));
            View.ClickTree();
            Engine.RunFor(1);
            PassTheTutors();
            Host.Commands.Drag(new Vector2(0, 0), new Vector2(0, -500));
            Engine.RunFor(1);
            Assert.Empty(Toys);

            // Cancel after removing it brings the saved toy back at the origin.
            View.CancelTreeClick();
            Engine.RunFor(1);
            Assert.Equal(Vector2.zero, (Vector2)Toys.Single().transform.position);
        }

        [Fact]
        public void RemoveAllConfirmedEmptiesTheTree()
        {
            OpenTree(new[] { TreeDecorKind.toy_25, TreeDecorKind.garland_02 },
                new Tree17TreeItemData(TreeDecorKind.toy_25, Vector2.zero), new Tree17TreeItemData(TreeDecorKind.garland_02, Vector2.zero));
            // Garlands are shown as objects in View.Garlands; index 1 is active for the saved
            // garland_02.
            Assert.True(View.Garlands[1].activeSelf);
            View.ClickTree();
            View.RemoveAllClick();
            Engine.RunFor(1);
            // The window's handler is called by SendMessage. Save follows, so the empty tree is
            // also what gets stored.
            Object.FindObjectOfType<Tree.TreeRemoveAllWindow>().SendMessage("YesButtonClick");
            Engine.RunFor(1);
            View.SaveTreeClick();
            Engine.RunFor(1);

            Assert.Empty(Toys);
            Assert.DoesNotContain(View.Garlands, g => g.activeSelf);
            Assert.Empty(Data.LoadTreeDecorations());
        }

        /// <summary>
        /// The shop's fifth page starts with toy_25, for 100 coins.
        /// </summary>
        static void BuyToy25()
        {
            View.ShopButtonClick();
            Engine.RunFor(1);
            var window = Object.FindObjectOfType<TreeDecorationsWindow>();
            // Four scrolls move from the first page to the fifth.
            for (int page = 0; page < 4; page++)
                window.ScrollRight();
            TreeWindowShopButton offer = Object.FindObjectsOfType<TreeWindowShopButton>().First(b => b.Kind == TreeDecorKind.toy_25);
            // The offer is clicked through its tk2dUIItem, as a tap would.
            offer.GetComponent<tk2dUIItem>().SimulateClick();
            Engine.RunFor(1);
        }

        [Fact]
        public void BuyingAToyWithCoinsAddsItAndSpendsTheCoinsAndWithoutCoinsOpensTheBank()
        {
            // Booted with nothing owned and without enough coins, so the bank opens and no toy_25
            // is stored.
            OpenTree(new TreeDecorKind[0]);
            BuyToy25();
            Assert.NotNull(Object.FindObjectOfType<Windows.BankWindow>());
            Assert.DoesNotContain(Data.GetAllStoredItems(), i => i.Kind == TreeDecorKind.toy_25);

            // Cheat runs before OpenTree() reloads without booting, so the coins it sets stay for
            // the second purchase.
            UserDataHolder.Cheat();
            int coins = UserDataHolder.GetCoins();
            OpenTree();
            BuyToy25();
            // A successful purchase spends 100 coins and stores exactly one toy_25.
            Assert.Equal(coins - 100, UserDataHolder.GetCoins());
            Assert.Equal(1, Data.GetAllStoredItems().Single(i => i.Kind == TreeDecorKind.toy_25).Count);
        }

        [Fact]
        public void TheGiftStageFollowsTheSavedDecorAndOpeningItGrantsItsRewardsOnceAtTheEndOfItsAnimation()
        {
            // Two garlands (4 each) and a tinsel (2): 10 points, stage 2: 100 coins and a bonus of each kind.
            OpenTree(new[] { TreeDecorKind.garland_01, TreeDecorKind.garland_02, TreeDecorKind.tinsel_01 },
                new Tree17TreeItemData(TreeDecorKind.garland_01, Vector2.zero), new Tree17TreeItemData(TreeDecorKind.garland_02, Vector2.zero),
                new Tree17TreeItemData(TreeDecorKind.tinsel_01, Vector2.zero));
            Assert.Equal(GiftStage.GiftStage_2, View.GiftScript.Stage);
            int coins = UserDataHolder.GetCoins(), lines = UserDataHolder.GetBonus(BonusType.Line);

            // Opening twice, with four seconds each for the animation, checks that the stage-2
            // rewards come once: 100 coins and one line bonus, and the stage falls back to 0.
            for (int open = 0; open < 2; open++)
            {
                View.OpenGift();
                Engine.RunFor(4);
            }
            Assert.Equal(coins + 100, UserDataHolder.GetCoins());
            Assert.Equal(lines + 1, UserDataHolder.GetBonus(BonusType.Line));
            Assert.Equal(GiftStage.GiftStage_0, View.GiftScript.Stage);
        }

        [Fact]
        public void QuestsAreGeneratedProgressWithPlayAndAClaimedQuestAddsItsDecor()
        {
            OpenTree(new TreeDecorKind[0]);
            View.QuestsButtonClick();
            Engine.RunFor(1);
            TreeQuest[] quests = Data.LoadUsual();
            // Four of the usual quest slots must be filled.
            Assert.Equal(4, quests.Count(q => q != null));
            TreeQuestType first = quests[0].Conditions.Keys.First();
            int done = quests[0].Conditions[first].Done;

            // What the play handlers report (a level's tiles, birds, yetis, ...).
            Data.QuestProgress(first, 1);
            Assert.Equal(done + 1, Data.LoadUsual()[0].Conditions[first].Done);

            foreach (KeyValuePair<TreeQuestType, QuestData> condition in quests[0].Conditions)
                Data.QuestProgress(condition.Key, condition.Value.Task);
            // The window is closed and opened again so its displays show the completed quest.
            Object.FindObjectOfType<TreeQuestsWindow>().SendMessage("CloseButtonClick");
            Engine.RunFor(1);
            View.QuestsButtonClick();
            Engine.RunFor(1);
            // Only the completed quest's claim item is active, so Single finds it.
            Object.FindObjectsOfType<TreeQuestDisplay>().Single(r => r.ClaimUIItem.gameObject.activeInHierarchy).ClaimUIItem.SimulateClick();
            Engine.RunFor(1);

            // Claiming adds the quest's reward decor as gained.
            Assert.Contains(Data.GetAllStoredItems(), i => i.Kind == quests[0].Reward && i.IsGained);
        }

        [Fact]
        public void TheSceneTutorialShowsOnTheFirstEntryOnlyAndATapClosesIt()
        {
            OpenTree(new TreeDecorKind[0]);
            // The hint is the child named _tutor and is active on the first entry.
            GameObject hint = Object.FindObjectOfType<TreeTutor>().transform.Find("_tutor").gameObject;
            Assert.True(hint.activeSelf);
            hint.GetComponent<tk2dUIItem>().SimulateClick();
            Assert.False(hint.activeSelf);

            OpenTree();
            // On the second entry the hint stays hidden.
            Assert.False(Object.FindObjectOfType<TreeTutor>().transform.Find("_tutor").gameObject.activeSelf);
        }

        [Fact]
        public void ATimedQuestIsReplacedWhenItExpires()
        {
            OpenTree(new TreeDecorKind[0]);
            View.QuestsButtonClick();
            Engine.RunFor(1);
            TreeQuestWithTimer timed = Data.LoadTimed();
            Object.FindObjectOfType<TreeQuestsWindow>().SendMessage("CloseButtonClick");
            Engine.RunFor(1);
            // The timed quest's start is moved Hours + 1 hours back. With Hours of 24 it started
            // 25 hours ago and is expired.
            Data.SaveQuests(new TreeQuestWithTimer(timed, DateTime.UtcNow.AddHours(-timed.Hours - 1)), Data.LoadUsual());

            View.QuestsButtonClick();
            Engine.RunFor(2);
            // Reopening the quests replaces it: the new start time lies within the last minute.
            Assert.True(Data.LoadTimed().StartTime > DateTime.UtcNow.AddMinutes(-1));
        }

        [Fact]
        public void TheMapQuestsButtonCountsDownTheTimedQuestOnItsHiddenTimer()
        {
            // Boot and ReportQuestsStarted set up a timed quest for the button to count down.
            Boot();
            Data.ReportQuestsStarted();
            var button = new GameObject("TreeQuestsButton");
            // The object is inactive while the updater is added, filled and injected, so it first
            // runs only once the object is activated.
            button.SetActive(false);
            var updater = button.AddComponent<TreeMapQuestsButtonUpdater>();
            Engine.FillBlanks(updater);
            SceneCompositionRoot.GlobalContainer.Inject(updater);
            // _timer is private, so it is read by reflection and hidden before the button turns
            // on.
            var timer = (GameObject) typeof(TreeMapQuestsButtonUpdater).GetField("_timer", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(updater);
            timer.SetActive(false);

            button.SetActive(true);
            Engine.RunFor(2);

            // Activating the button must show the timer again.
            Assert.True(timer.activeSelf);
        }
    }

    /// <summary>
    /// The share button with the stand-in servers as a child process, signed in with the Facebook stand-in.
    /// </summary>
    public class TreeShareTests : TestWorld, IDisposable
    {
        /// <summary>
        /// The temp file is deleted in the constructor, so only its path is kept for the server's
        /// state.
        /// </summary>
        readonly string _state = System.IO.Path.GetTempFileName();
        readonly System.Diagnostics.Process _server;

        public TreeShareTests()
        {
            System.IO.File.Delete(_state);
            Facebook.Unity.FB.StubReset();
            _server = StartServers(_state);
        }

        /// <summary>
        /// Stops the server and removes its host mappings before TestWorld's reset and prefs
        /// cleanup.
        /// </summary>
        void IDisposable.Dispose()
        {
            StopServers(_server);
            System.IO.File.Delete(_state);
            Facebook.Unity.FB.StubReset();
            Dispose();
        }

        [Fact]
        public void TheShareButtonUploadsTheTreePictureAndPostsItOnTheWall()
        {
            // Boot runs in the test rather than in the constructor, so the server is up before the
            // game starts.
            Boot();
            LoginResponse login = null;
            SocialController.Instance.Login(SocialNetworkType.FB, response => login = response);
            FramesUntil(() => login != null);
            SceneCompositionRoot.GlobalContainer.Resolve<IScenesController>().LoadScene(SceneId.Tree17, new TreeParams());
            Engine.RunFor(2);
            TreeView view = Object.FindObjectOfType<TreeView>();
            view.ShareButton.GetComponent<tk2dUIItem>().SimulateClick();
            // Waits for either indicator, so a failed share ends the wait early and the next
            // assertion reports it.
            FramesUntil(() => view.ShareSuccess.activeSelf || view.ShareFail.activeSelf);

            Assert.True(view.ShareSuccess.activeSelf);
            // The picture is posted at the address the image server gave for the upload.
            string post = Facebook.Unity.FB.StubCalls.Single(call => call.StartsWith("FeedShare"));
            Assert.Contains("/stub/image/tree", post);
        }
    }
}
