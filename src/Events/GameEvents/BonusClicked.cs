/*
 * Immutable message naming the bonus type that was clicked. The constructor sets the type, and
 * after that it can only be read.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Events.GameEvents
{
    public class BonusClicked
    {
        #region Variables

        public BonusType BonusType { get; private set; }

        #endregion

        #region Constructor

        public BonusClicked(BonusType bonusType)
        {
            BonusType = bonusType;
        }
        #endregion
    }
}
