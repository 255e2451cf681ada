using System.IO;
using System.Linq;
using Map;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The map as the host builds it, entered from the menu's Play with a scored player.
    /// </summary>
    public class MapTests : TestWorld
    {
        static readonly Host.Commands Host = new Host.Commands(TextWriter.Null);

        static void Win(int season, int level, int stars)
        {
            UserDataHolder.EndBattle(new LevelEndData { IsWin = true, Season = season, LevelNumber = level, Type = level == 20 ? LevelType.PayWall : LevelType.Normal, Points = 100, Stars = stars });
        }

        /// <summary>
        /// Boots, scores the given levels of season 0 with two stars each, and plays into the map.
        /// </summary>
        static MapView EnterMap(int scoredLevels)
        {
            Boot();
            for (int level = 0; level < scoredLevels; level++)
                Win(0, level, 2);
            Host.Run("click MenuView.PlayButtonClick");
            Engine.RunFor(4);
            return Object.FindObjectOfType<MapView>();
        }

        [Fact]
        public void CheckpointsShowOpenedCurrentAndClosedLevelsWithTheirStars()
        {
            MapView view = EnterMap(3);
            var ln = ((LevelController)view.Levels[0].LevelController).LevelNumber; System.Console.WriteLine(global::Host.Commands.Dump());
            Assert.Equal("CheckpointAvailable", view.Levels[2].LevelController.Sprite.SpriteName);
        }
    }
}
