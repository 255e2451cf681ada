/*
 * Message reporting damage to an item. The super-item sound handler checks IsDestroyed before
 * anything else. ReleaseDelay defaults to 0f when no delay is passed.
 */
namespace Events.GameEvents
{
    public class ItemDamaged
    {
        #region Variables

        public BaseItem Item
        {
            get;
            private set;
        }

        public bool IsDestroyed
        {
            get;
            private set;
        }

        public float ReleaseDelay { get; private set;}


        #endregion

        public ItemDamaged(BaseItem item, bool isDestroyed, float releaseDelay = 0f)
        {
            Item = item;
            IsDestroyed = isDestroyed;
            ReleaseDelay = releaseDelay;
        }
    }
}
