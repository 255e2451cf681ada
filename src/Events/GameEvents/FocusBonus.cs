/*
 * Message naming a bonus type to focus; its handler passes that type to the bonuses controller.
 */
using UnityEngine;

namespace Events.GameEvents
{
    public class FocusBonus
    {
        public BonusType BonusType
        {
            get;
            private set;
        }

        public FocusBonus(BonusType bonusType)
        {
            BonusType = bonusType;
        }
    }
}
