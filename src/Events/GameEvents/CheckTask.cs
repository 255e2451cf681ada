/*
 * Message asking for a task check on an item. IsCheckScore defaults to true, so a caller must pass
 * false to turn the score check off.
 */
namespace Events.GameEvents
{
    public class CheckTask
    {
        #region Variables

        public BaseItem Item
        {
            get;
            private set;
        }

        public bool IsCheckScore { get; private set; }

        #endregion

        public CheckTask(BaseItem item, bool isCheckScore = true)
        {
            Item = item;
            IsCheckScore = isCheckScore;
        }
    }
}
