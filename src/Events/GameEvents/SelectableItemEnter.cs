/*
 * Message carrying the selectable item for an enter event, set once by the constructor.
 */
namespace Events.GameEvents
{
    public class SelectableItemEnter
    {
        #region Variables

        public BaseItem Item
        {
            get;
            private set;
        }

        #endregion

        public SelectableItemEnter(BaseItem item)
        {
            Item = item;
        }
    }
}
