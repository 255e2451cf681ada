/*
 * Message asking to release an item. Its handler removes the item from the repository at once and
 * frees it after ReleaseDelay, which defaults to 0.
 */
using UnityEngine;
using Utils;

namespace Events.GameEvents
{
    public class ReleaseItem
    {
        #region Variables

        public BaseItem Item { get; private set; }

        public float ReleaseDelay { get; private set; }

        #endregion

        public ReleaseItem(BaseItem item, float releaseDelay = 0f)
        {
            Item = item;
            ReleaseDelay = releaseDelay;
        }
       
    }
}
