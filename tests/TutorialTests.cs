using System.IO;
using UnityEngine;
using Xunit;
using Zenject;

namespace Game.Tests
{
    /// <summary>
    /// The first level's tutorial in the Game scene as the host builds it, on the seasons file's level.
    /// </summary>
    public class TutorialTests : TestWorld, IClassFixture<LevelTests.Server>
    {
        [Fact]
        public void FirstLevelTutorialShowsItsStepAndEndsOnTheHintedSwap()
        {
            var commands = new Host.Commands(TextWriter.Null);
            Boot();
            commands.Run("wait 1");
            SceneCompositionRoot.GlobalContainer.Resolve<IScenesController>()
                .LoadScene(SceneId.Game, new GameParams(0, 0, LevelType.Normal, LevelStartCallType.FromMap));
            Engine.RunFor(6);
            var tutorials = Object.FindObjectOfType<GameInstaller>().GetComponent<SceneCompositionRoot>().Container.Resolve<ITutorialsController>();
            Assert.True(tutorials.IsTutorial);
            Assert.Equal("Swap two neighbouring tiles to make a row of three!", Object.FindObjectOfType<TutorialStep>().GetComponentInChildren<TextMeshController>().Text);

            commands.Run("swap 2 2 3 2");
            Engine.RunFor(3);

            Assert.Null(Object.FindObjectOfType<TutorialStep>());
            Assert.False(tutorials.IsTutorial);
            Assert.Equal("19", Object.FindObjectOfType<MovesView>().MovesText.Text);
        }
    }
}
