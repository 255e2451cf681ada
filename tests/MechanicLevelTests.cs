/*
 * Checks one level mechanic per test on the same seasons file as LevelTests, with 1 as GameParams'
 * first argument. Play boots, loads the level, seeds before and after the load, makes the given
 * move and leaves three seconds for it to settle. At, Under and Target read a cell's item type,
 * its blockers and a task node's data from the stored FieldRepository and the task panel. Later
 * moves in a test reuse _field from that Play call.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Zenject;

namespace Game.Tests
{
    /// <summary>
    /// Season 2 of the stand-in server's seasons file, a level per mechanic, played in the Game
    /// scene as the host builds it: the mechanic's effect on the board after a move.
    /// </summary>
    public class MechanicLevelTests : TestWorld, IClassFixture<LevelTests.Server>
    {
        readonly Host.Commands _commands = new Host.Commands(TextWriter.Null);
        /// <summary>
        /// Set by Play; null until it has run.
        /// </summary>
        FieldRepository _field;

        /// <summary>
        /// As LevelTests.Play, on season 2; the seed is set before the level too, as its boards
        /// are drawn at random around the mechanic's pieces. Refills go to the columns in an order
        /// shuffled by fresh Guids, which no seed fixes, so a move is one whose checked outcome does
        /// not hang on them (a line in one column is refilled in seed order).
        /// </summary>
        void Play(int level, string move)
        {
            Boot();
            _commands.Run("wait 1");
            UnityEngine.Random.InitState(1);
            SceneCompositionRoot.GlobalContainer.Resolve<IScenesController>()
                .LoadScene(SceneId.Game, new GameParams(1, level, LevelType.Normal, LevelStartCallType.FromMap));
            Engine.RunFor(6);
            // Seeded again after the load so the first move's refills do not depend on how many
            // draws loading made.
            UnityEngine.Random.InitState(1);
            _field = UnityEngine.Object.FindObjectOfType<GameInstaller>().GetComponent<SceneCompositionRoot>().Container.Resolve<FieldRepository>();
            _commands.Run(move);
            Engine.RunFor(3);
        }

        /// <summary>
        /// Null for an empty cell, through the null-conditional.
        /// </summary>
        ItemType? At(int col, int row) => _field.GetCell(col, row).Item?.ItemType;

        /// <summary>
        /// True when the cell holds a blocker of that type, as blockers are keyed by ItemType.
        /// </summary>
        bool Under(ItemType blocker, int col, int row) => _field.GetCell(col, row).Blockers.ContainsKey(blocker);

        /// <summary>
        /// Nodes without data are skipped; First throws if no node has the key.
        /// </summary>
        static LevelTarget Target(string key) => UnityEngine.Object.FindObjectOfType<TaskView>().TaskPanel.Nodes.First(n => n.Data?.Key == key).Data;

        static bool IsOpen<T>() where T : Windows.BaseWindow => UnityEngine.Object.FindObjectOfType<T>() != null;

        [Fact]
        public void BirdsClimbAndABirdOnTopOpensTheBirdWindow()
        {
            // The first swap brings a bird to (4,4); the second lets it climb to (0,0) without
            // opening the window.
            Play(0, "swap 5 1 5 2");
            Assert.Equal(ItemType.Bird, At(4, 4));
            _commands.Run("swap 2 5 3 5");
            Engine.RunFor(3);
            Assert.Equal(ItemType.Bird, At(0, 0));
            Assert.False(IsOpen<Windows.BirdWindow>());

            // The refill columns are shuffled unseeded, so the next turn is the first of these swaps
            // in the lower rows that makes a line.
            string moves = UnityEngine.Object.FindObjectOfType<MovesView>().MovesText.Text;
            for (int n = 0; n < 20 && UnityEngine.Object.FindObjectOfType<MovesView>().MovesText.Text == moves; n++)
            {
                // Tries each cell's swap with its right neighbour until the moves text changes: n
                // = 0 swaps (4,2)-(5,2), n = 1 (0,2)-(1,2), n = 5 (4,3)-(5,3), at most 20 tries.
                int col = (4 + n) % 5, row = 2 + n / 5;
                _commands.Run("swap " + col + " " + row + " " + (col + 1) + " " + row);
                Engine.RunFor(3);
            }
            Assert.True(IsOpen<Windows.BirdWindow>());
        }

        [Fact]
        public void HitElfClimbsToTheTopAndIsCollectedAndItsGeneratorMakesAnother()
        {
            // Hitting the elf takes it from (4,1), leaves two to collect, and its generator has
            // placed a new one at (4,5).
            Play(3, "swap 3 1 3 2");
            Assert.NotEqual(ItemType.Elf, At(4, 1));
            Assert.Equal(2, Target("elf").Quantity);
            Assert.Equal(ItemType.Elf, At(4, 5));
        }

        [Fact]
        public void ElfGirlsInALineOfTheirColourAreHitTheTopOneCollectedTheOtherClimbs()
        {
            // One elf girl is left to collect and the other stands at (2,0).
            Play(4, "swap 3 2 2 2");
            Assert.Equal(1, Target("elf_girl").Quantity);
            Assert.Equal(ItemType.ElfGirl, At(2, 0));
        }

        [Fact]
        public void YetisMoveAndTheLairLetsOneOut()
        {
            // The yeti has left (1,2), and three are on the board, one let out by the lair.
            Play(5, "swap 5 1 5 2");
            Assert.False(Under(ItemType.Yeti, 1, 2));
            Assert.Equal(3, _field.GetAllBlockers<BaseItem>(ItemType.Yeti).Count);
        }

        [Fact]
        public void SnowSpreadsAfterATurnThatClearedNone()
        {
            // A turn that clears no snow leaves four snow blockers.
            Play(6, "swap 4 0 5 0");
            Assert.Equal(4, _field.GetAllBlockers<Snow>(ItemType.Snow).Count);
        }

        [Fact]
        public void BlizzardHeadMovesOnAQuietTurn()
        {
            // On a quiet turn the head moves into (1,2), with four parts in all.
            Play(7, "swap 0 3 0 4");
            Assert.True(Under(ItemType.Blizzard, 1, 2));
            Assert.Equal(4, _field.GetAllBlockers<BaseItem>(ItemType.Blizzard).Count);
        }

        [Fact]
        public void BlizzardHitBreaksItsTail()
        {
            // A hit clears (3,1) and leaves two parts.
            Play(7, "swap 5 0 5 1");
            Assert.False(Under(ItemType.Blizzard, 3, 1));
            Assert.Equal(2, _field.GetAllBlockers<BaseItem>(ItemType.Blizzard).Count);
        }

        [Fact]
        public void DownItemOnTheBottomFallsIntoItsBag()
        {
            Play(8, "swap 2 2 2 3");
            Assert.NotEqual(ItemType.DownItem, At(1, 5));
            Assert.Equal(2, Target("bag").Quantity);
        }

        [Fact]
        public void PetardsCountDownAndOneAtZeroOpensThePetardWindow()
        {
            // The petard at (4,2) reads 5 after the move, and one that reached zero has opened the
            // window.
            Play(9, "swap 0 4 1 4");
            Assert.Equal(5, ((Petard)_field.GetCell(4, 2).Item).Timer);
            Assert.True(IsOpen<Windows.PetardWindow>());
        }

        [Fact]
        public void SpiritEatsANeighbourAndWithNoMovesLeftIsCollected()
        {
            // Two spirits are still to collect, and no blue one is left on the board.
            Play(10, "swap 5 0 5 1");
            Assert.Equal(2, Target("spirit").Quantity);
            Assert.DoesNotContain(_field.GetAllMainItems<Spirit>(ItemType.Spirit), spirit => spirit.Color == ItemColor.blue);
        }

        [Fact]
        public void StoneEaterShowsItsFirstTargetAndEatsIt()
        {
            // wait 5 as the first move gives the stone eater time to show its first target; after
            // the swap red is known with 7 left, while blue stays unknown.
            Play(11, "wait 5");
            _commands.Run("swap 5 4 5 5");
            Engine.RunFor(5);
            Assert.False(Target("red").IsUnknownMode);
            Assert.Equal(7, Target("red").Quantity);
            Assert.True(Target("blue").IsUnknownMode);
        }

        [Fact]
        public void TreasureIsCollectedWhenItsIceIsGone()
        {
            Play(12, "swap 0 3 0 4");
            Assert.Equal(0, Target("treasure").Quantity);
        }

        [Fact]
        public void WallsFillWithTheirColoursAndHide()
        {
            // Three walls at the start; one swap fills them and every one hides.
            Play(13, "wait 0");
            Assert.Equal(3, _field.GetAllBlockers<Wall>(ItemType.Wall).Count);
            _commands.Run("swap 3 1 3 2");
            Engine.RunFor(3);
            Assert.Empty(_field.GetAllBlockers<Wall>(ItemType.Wall));
        }

        [Fact]
        public void SpinnerTurnsItsSquareClockwise()
        {
            Play(14, "swap 5 0 5 1");
            // Read clockwise from the top left of the square: (2,2), (3,2), (3,3), (2,3).
            ItemColor Color(int col, int row) => _field.GetCell(col, row).Item.GetColorableProperty().Color;
            Assert.Equal(new[] { ItemColor.yellow, ItemColor.purple, ItemColor.orange, ItemColor.blue }, new[] { Color(2, 2), Color(3, 2), Color(3, 3), Color(2, 3) });
        }

        [Fact]
        public void OnlyTheLitGarlandGroupIsActivatedByAHit()
        {
            Play(15, "swap 2 3 2 4");
            Game.GarlandState State(int col, int row) => ((Game.Garland)_field.GetCell(col, row).Item).State;
            // Only the hit group turns Activated; another lit group stays Active and the unlit one
            // Inactive.
            Assert.Equal(Game.GarlandState.Activated, State(4, 2));
            Assert.Equal(Game.GarlandState.Active, State(1, 2));
            Assert.Equal(Game.GarlandState.Inactive, State(4, 4));
        }

        [Fact]
        public void DropsSpawnByTheirPeriodAndCount()
        {
            Play(18, "swap 3 2 3 3");
            // One cookie is left to collect and one is on the board, beside two diamonds.
            Assert.Equal(1, Target("cookie").Quantity);
            Assert.Single(_field.GetAllMainItems<BaseItem>(ItemType.Cookie));
            Assert.Equal(2, _field.GetAllMainItems<BaseItem>(ItemType.Diamond).Count);
        }
    }
}
