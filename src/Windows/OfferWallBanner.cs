/*
 * One banner slot on the offer wall: Init sets the sprite when the loaded data has one and keeps
 * its banner info, and a click passes that info to OnDownloadButtonClickAction, which the owning
 * window assigns.
 */
using UnityEngine;

namespace Windows
{
    public class OfferWallBanner : MonoBehaviour
    {
        [SerializeField] private tk2dBaseSprite _sprite;

        private CrossPromoBannerInfo _info;
        private int _bannersCount;

        public System.Action<CrossPromoBannerInfo> OnDownloadButtonClickAction;

        public void Init(OfferWallBannerCompleteInfo data, int bannersCount)
        {
            if (data.Sprite != null)
                _sprite.SetSprite(data.Sprite.Collection, 0);

            _info = data.BannerInfo;
            _bannersCount = bannersCount;
        }

        private void OnDownloadButtonClick(tk2dUIItem obj)
        {
            OnDownloadButtonClickAction(_info);
        }
    }
}
