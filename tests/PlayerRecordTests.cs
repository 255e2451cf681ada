/*
 * Changes the player record and options in a container that binds only the event bus, saves,
 * reloads PlayerPrefs and the data, and checks that each change survived.
 */
using UnityEngine;
using Xunit;
using Zenject;

namespace Game.Tests
{
    public class PlayerRecordTests : TestWorld
    {
        [Fact]
        public void PlayerRecordAndOptionsSurviveSaveAndLoad()
        {
            SceneCompositionRoot.Run(null, new Bindings(BindEventBus));
            UserDataHolder.LoadOptions();
            UserDataHolder.LoadUserData();
            int coins = UserDataHolder.GetCoins();
            // Expected to add exactly 10000 coins; only SaveOptions is called, so the test expects
            // Cheat and EndBattle to store the record themselves.
            UserDataHolder.Cheat();
            UserDataHolder.EndBattle(new LevelEndData { IsWin = true, Season = 1, LevelNumber = 4, Type = LevelType.Normal, Points = 1234, Stars = 2 });
            UserDataHolder.Options.Music = false;
            UserDataHolder.Options.Language = LangType.EN;
            UserDataHolder.SaveOptions();

            PlayerPrefs.Reload();
            UserDataHolder.LoadOptions();
            UserDataHolder.LoadUserData();

            Assert.Equal(coins + 10000, UserDataHolder.GetCoins());
            Assert.Equal(1234, UserDataHolder.GetScoreForLevel(1, 4));
            Assert.Equal(2, UserDataHolder.GetStarsForLevel(1, 4));
            Assert.True(UserDataHolder.IsLevelPassed(1, 4, LevelType.Normal));
            // Only level 4 was ended, so level 5 stays unpassed; Sound was never changed and stays
            // on.
            Assert.False(UserDataHolder.IsLevelPassed(1, 5, LevelType.Normal));
            Assert.False(UserDataHolder.Options.Music);
            Assert.True(UserDataHolder.Options.Sound);
            Assert.Equal(LangType.EN, UserDataHolder.Options.Language);
        }
    }
}
