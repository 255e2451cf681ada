/*
 * Message carrying one item for adding a point to the score. The item is set once, in the
 * constructor.
 */
namespace Events.GameEvents
{
    public class AddPointToScoreEvent
    {
        #region Variables

        public BaseItem Item
        {
            get;
            private set;
        }

        #endregion

        public AddPointToScoreEvent(BaseItem item)
        {
            Item = item;
        }
    }
}
