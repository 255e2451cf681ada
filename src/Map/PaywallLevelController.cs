/*
 * Paywall marker between seasons. Its override does not call the base UpdateGraphics, so the
 * sprite, tween and current-level animator are left as they are. It shows sledges while the season
 * is closed and a portal once it opens, and it plays the key animation on every update.
 */
using UnityEngine;

namespace Map
{
    public class PaywallLevelController : BaseLevelController
    {
        public Animation Animation;
        public GameObject PortalGroup;
        public GameObject SledgesGroup;


        public override void Initialize(int season, int level, LevelState levelState, System.Action<int> clickCallback)
        {
            base.Initialize(season, level, levelState, clickCallback);
        }

        protected override void UpdateGraphics()
        {
            bool seasonOpened = UserDataHolder.IsSeasonOpened(_season);
            SledgesGroup.SetActive(!seasonOpened);
            PortalGroup.SetActive(seasonOpened);
            Animation.Play("CheckpointKeyAnimation");
        }
    }
}
