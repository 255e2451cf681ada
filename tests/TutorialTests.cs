/*
 * Loads early levels in the Game scene and checks that each level's tutorial shows the expected
 * step and ends after the hinted action. Play boots the world, loads the level from the map and
 * returns the tutorials controller from the scene's own container. The tests then send swap, click
 * and tap commands through the same runner and advance the engine between checks.
 */
using System.IO;
using UnityEngine;
using Xunit;
using Zenject;

namespace Game.Tests
{
    /// <summary>
    /// The early levels' tutorials in the Game scene as the host builds it, on the seasons file's levels.
    /// </summary>
    public class TutorialTests : TestWorld, IClassFixture<LevelTests.Server>
    {
        /// <summary>
        /// Command output goes to TextWriter.Null, so only the assertions report results.
        /// </summary>
        readonly Host.Commands _commands = new Host.Commands(TextWriter.Null);

        ITutorialsController Play(int level)
        {
            Boot();
            _commands.Run("wait 1");
            SceneCompositionRoot.GlobalContainer.Resolve<IScenesController>()
                .LoadScene(SceneId.Game, new GameParams(0, level, LevelType.Normal, LevelStartCallType.FromMap));
            // Six seconds lets the scene finish loading before GameInstaller and its container are
            // looked up.
            Engine.RunFor(6);
            return Object.FindObjectOfType<GameInstaller>().GetComponent<SceneCompositionRoot>().Container.Resolve<ITutorialsController>();
        }

        [Fact]
        public void FirstLevelTutorialShowsItsStepAndEndsOnTheHintedSwap()
        {
            ITutorialsController tutorials = Play(0);
            Assert.True(tutorials.IsTutorial);
            Assert.Equal("Swap two neighbouring tiles to make a row of three!", Object.FindObjectOfType<TutorialStep>().GetComponentInChildren<TextMeshController>().Text);

            // After this hinted swap and three seconds, the step is gone, the tutorial flag is off
            // and the moves text reads 19.
            _commands.Run("swap 2 2 3 2");
            Engine.RunFor(3);

            Assert.Null(Object.FindObjectOfType<TutorialStep>());
            Assert.False(tutorials.IsTutorial);
            Assert.Equal("19", Object.FindObjectOfType<MovesView>().MovesText.Text);
        }

        [Fact]
        public void ThirdLevelTutorialFocusesTheSingleBoosterAndEndsItsUseOnTheHintedCell()
        {
            Play(2);
            // Seeding UnityEngine.Random makes the random draws from here on the same on every
            // run.
            UnityEngine.Random.InitState(1);
            Transform single = Object.FindObjectOfType<BonusesView>().GetBonusData(BonusType.Single).AvailableGroup.transform.parent;
            Assert.Equal(LangElement.Tutorial_Lvl___3_BonusSingle_1, Object.FindObjectOfType<TutorialStep>().langElement);
            // The booster's parent sits at z -100 while the first step is shown, and goes back to
            // 0 once it is clicked.
            Assert.Equal(-100, single.localPosition.z);

            _commands.Run("click BonusesView.SingleBonusClick");
            TutorialStep use = Object.FindObjectOfType<TutorialStep>();
            Assert.Equal(LangElement.Tutorial_Lvl___3_BonusSingle_2, use.langElement);
            Assert.Equal(0, single.localPosition.z);

            // Tapping the first hinted cell hides the step at once, and the line-booster step
            // follows three seconds later.
            _commands.Run("tap " + use.HintCoords[0].I + " " + use.HintCoords[0].J);
            Assert.False(use.gameObject.activeSelf);
            Engine.RunFor(3);
            Assert.Equal(LangElement.Tutorial_Lvl___3_BonusLine_1, Object.FindObjectOfType<TutorialStep>().langElement);
        }
    }
}
