/*
 * Message asking for a bonus type to be focused in the tutorial. Like FocusBonus, it holds only a
 * BonusType that cannot change.
 */
namespace Events.GameEvents
{
    public class FocusTutorialBonusRequested
    {
        #region Variables

        public BonusType BonusType
        {
            get;
            private set;
        }

        #endregion

        #region Constructor

        public FocusTutorialBonusRequested(BonusType bonusType)
        {
            BonusType = bonusType;
        }

        #endregion
    }
}
