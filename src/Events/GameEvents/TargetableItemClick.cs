/*
 * Message carrying the clicked targetable item, which its handler forwards to the field
 * controller.
 */
namespace Events.GameEvents
{
    public class TargetableItemClick
    {
        #region Variables

        public BaseItem Item { get; private set; }

        #endregion

        public TargetableItemClick(BaseItem item)
        {
            Item = item;
        }
    }
}
