/*
 * Message carrying the selectable item that was clicked, set once by the constructor.
 */
namespace Events.GameEvents
{
    public class SelectableItemClick
    {
        #region Variables

        public BaseItem Item
        {
            get;
            private set;
        }

        #endregion

        public SelectableItemClick(BaseItem item)
        {
            Item = item;
        }
    }
}
