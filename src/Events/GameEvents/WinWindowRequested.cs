/*
 * Immutable message requesting the win window for a season and level, together with the level type
 * and the battle result. Season and Level are auto-properties with private setters. LevelType and
 * EndBattleResult read readonly backing fields. The constructor sets all four.
 */
namespace Events.GameEvents
{
    public class WinWindowRequested
    {
        #region Variables
        public int Season
        {
            get;
            private set;
        }

        public int Level
        {
            get;
            private set;
        }

        public LevelType LevelType => _levelType;
        private readonly LevelType _levelType;
        public EndBattleResult EndBattleResult => _endBattleResult;

        private readonly EndBattleResult _endBattleResult;

        #endregion

        public WinWindowRequested(int season, int level, LevelType levelType, EndBattleResult endBattleResult)
        {
            Season = season;
            Level = level;
            _levelType = levelType;
            _endBattleResult = endBattleResult;
        }
    }
}
