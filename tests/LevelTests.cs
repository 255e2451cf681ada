/*
 * Plays real levels in the Game scene: each test boots the game, loads one level through the
 * scenes controller, drives it with the host's text commands (swap, click, tap) and reads the
 * board from the level's own container and the counts from the views. The Server fixture is
 * created once for the class and disposed after its last test. Play seeds Unity's random after the
 * scene is loaded, so the refills after a given move are the same each run.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Zenject;

namespace Game.Tests
{
    /// <summary>
    /// Levels of the stand-in server's seasons file, played in the Game scene as the host builds it,
    /// with the host's touch commands.
    /// </summary>
    public class LevelTests : TestWorld, IClassFixture<LevelTests.Server>
    {
        /// <summary>
        /// The stand-in servers on a free loopback port, with the game's host names sent to them.
        /// </summary>
        public class Server : IDisposable
        {
            /// <summary>
            /// The server process, started in the constructor and stopped in Dispose.
            /// </summary>
            readonly Process _process;
            /// <summary>
            /// A temporary file handed to the server at start and deleted with it.
            /// </summary>
            readonly string _state = Path.GetTempFileName();

            public Server()
            {
                _process = StartServers(_state);
            }

            public void Dispose()
            {
                StopServers(_process);
                File.Delete(_state);
            }
        }

        /// <summary>
        /// Command output goes to TextWriter.Null, so nothing is printed.
        /// </summary>
        readonly Host.Commands _commands = new Host.Commands(TextWriter.Null);

        /// <summary>
        /// Boots, lets the seasons download finish, then starts the level as the level start
        /// window does.
        /// </summary>
        DiContainer Play(int level)
        {
            Boot();
            _commands.Run("wait 1");
            SceneCompositionRoot.GlobalContainer.Resolve<IScenesController>()
                .LoadScene(SceneId.Game, new GameParams(0, level, LevelType.Normal, LevelStartCallType.FromMap));
            // Six seconds lets the scene load and the level open before the seed is set.
            Engine.RunFor(6);
            // The refills are drawn at random: one seed keeps each test's board the same every run.
            UnityEngine.Random.InitState(1);
            // Level services such as FieldRepository live in the container on the GameInstaller's
            // SceneCompositionRoot, not the global one.
            return UnityEngine.Object.FindObjectOfType<GameInstaller>().GetComponent<SceneCompositionRoot>().Container;
        }

        /// <summary>
        /// Three seconds by default lets a swap's animation, matches and refills settle before the
        /// asserts.
        /// </summary>
        void Run(string command, float seconds = 3)
        {
            _commands.Run(command);
            Engine.RunFor(seconds);
        }

        static string Moves => UnityEngine.Object.FindObjectOfType<MovesView>().MovesText.Text;

        static string Target => UnityEngine.Object.FindObjectOfType<TaskView>().TaskPanel.Nodes[0].GetComponentInChildren<TextMeshController>().Text;

        /// <summary>
        /// Throws if the cell holds no item, as Item is dereferenced.
        /// </summary>
        static ItemColor ColorAt(DiContainer level, int col, int row) => level.Resolve<FieldRepository>().GetCell(col, row).Item.GetColorableProperty().Color;

        [Fact]
        public void LineOfThreeIsDestroyedRefilledAndSpendsAMove()
        {
            DiContainer level = Play(0);
            Assert.Equal("20", Moves);

            // Moves go from 20 to 19, the first target shows 7 and the score 900.
            Run("swap 2 2 3 2");

            Assert.Equal("19", Moves);
            Assert.Equal("7", Target);
            Assert.Equal("900", UnityEngine.Object.FindObjectOfType<ScoreView>().ScoreText.Text);
            // All 25 cells of the 5 by 5 board hold an item after the refill; n % 5 is the column
            // and n / 5 the row, so n = 7 is cell (2, 1).
            Assert.All(Enumerable.Range(0, 25), n => Assert.NotNull(level.Resolve<FieldRepository>().GetCell(n % 5, n / 5).Item));
        }

        [Fact]
        public void SwapMatchingNothingIsUndoneAndSpendsNoMove()
        {
            DiContainer level = Play(0);

            // Green at (0,0) and red at (1,0) swapped make no line, so both return and no move is
            // spent.
            Run("swap 0 0 1 0");

            Assert.Equal("20", Moves);
            Assert.Equal(ItemColor.green, ColorAt(level, 0, 0));
            Assert.Equal(ItemColor.red, ColorAt(level, 1, 0));
        }
        static bool IsOpen<T>() where T : Windows.BaseWindow => UnityEngine.Object.FindObjectOfType<T>() != null;

        [Fact]
        public void CollectingEveryTargetWinsWithStarsAndSavesTheProgress()
        {
            Play(2);
            // Starting the level took a life: 4 now, and the win below gives it back to 5.
            Assert.Equal(4, UserDataHolder.GetLives());

            Run("swap 2 2 3 2", 10);

            // Two stars are saved for level 2 and the opened level moves on to 3.
            Assert.Equal(2, UserDataHolder.GetStarsForLevel(0, 2));
            Assert.Equal(3, UserDataHolder.GetOpenedLevel().OpenedLevel);
            Assert.Equal(5, UserDataHolder.GetLives());
            Assert.True(IsOpen<Windows.LevelWinWindow>());
        }

        [Fact]
        public void OutOfMovesOffersMovesAndEndingThereLoses()
        {
            Play(3);

            Run("swap 2 2 3 2");
            Assert.Equal("0", Moves);
            Assert.True(IsOpen<Windows.BuyMovesWindow>());

            // Ending the game from the buy-moves window opens the defeat window and leaves the
            // level unpassed.
            Run("click BuyMovesWindow.EndGameButtonClick");
            Assert.True(IsOpen<Windows.LevelDefeatWindow>());
            Assert.False(UserDataHolder.IsLevelPassed(0, 3, LevelType.Normal));
        }

        [Fact]
        public void LinesOfFourAndFiveMakeSupersAndTwoSupersSwappedFireTogether()
        {
            DiContainer level = Play(1);
            FieldRepository field = level.Resolve<FieldRepository>();

            // A line of four from this vertical swap leaves a LongVertical at (2,1); the next
            // swap's line of five leaves a SuperLong at (6,5).
            Run("swap 2 0 2 1");
            Assert.Equal(SuperType.LongVertical, field.GetCell(2, 1).Item.GetSuperableProperty().SuperType);
            Run("swap 6 4 6 5");
            Assert.Equal(SuperType.SuperLong, field.GetCell(6, 5).Item.GetSuperableProperty().SuperType);

            // Together they clear the whole board, so every cell is refilled; the refills' own
            // cascades are random and may make new supers, so those are not looked at.
            int refilled = 0;
            // Subscribed before the final swap, so every generated item from the board clear on is
            // counted.
            level.Resolve<IItemsGenerator>().OnItemGenerated += item => refilled++;
            Run("swap 0 5 1 5", 6);
            // 17 moves: three swaps from 20.
            Assert.Equal("17", Moves);
            // At least 54 refills, every cell once; later cascades can only add more, so there is
            // no upper bound.
            Assert.InRange(refilled, 54, int.MaxValue);
        }
        [Fact]
        public void EachBoosterWorksAndSpendsAChargeAndWithNoneLeftOffersToBuy()
        {
            Play(4);
            // For each booster: note its charges and the score, press its button, tap (2,2), then
            // check a charge went and, except for Mixer, the score changed.
            foreach (BonusType bonus in new[] { BonusType.Single, BonusType.Line, BonusType.Mixer })
            {
                int charges = UserDataHolder.GetBonus(bonus);
                string score = UnityEngine.Object.FindObjectOfType<ScoreView>().ScoreText.Text;
                Run("click BonusesView." + bonus + "BonusClick", 1);
                Run("tap 2 2");
                Assert.Equal(charges - 1, UserDataHolder.GetBonus(bonus));
                Assert.True(bonus == BonusType.Mixer || score != UnityEngine.Object.FindObjectOfType<ScoreView>().ScoreText.Text);
            }
            // Boosters spend no move.
            Assert.Equal("20", Moves);

            // Uses up every Line charge directly so the next press meets an empty count and opens
            // the buy window.
            while (UserDataHolder.GetBonus(BonusType.Line) > 0)
                UserDataHolder.UseBonus(BonusType.Line);
            Run("click BonusesView.LineBonusClick", 1);
            Assert.True(IsOpen<Windows.BuyBonusWindow>());
        }

        [Fact]
        public void BoardWithNoMoveIsShuffled()
        {
            DiContainer level = Play(5);
            // Level 5's top row written out as it starts; after five seconds the shuffle must have
            // changed it.
            ItemColor[] before = { ItemColor.red, ItemColor.green, ItemColor.blue, ItemColor.yellow };

            Engine.RunFor(5);

            Assert.NotEqual(before, Enumerable.Range(0, 4).Select(col => ColorAt(level, col, 0)));
        }
    }
}
