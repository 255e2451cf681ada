/*
 * Lays out the offer wall from banners already loaded by the offer-wall controller and handles
 * taps on them. Initialize wires each slot's click action, fills and positions the slots, then
 * sends a screen-view event and per-banner show events. Big banners stack first, and small banners
 * follow below in two columns. The background height is sized to fit, and Update recenters the
 * content vertically every frame. A tap launches the promoted app through the Android package
 * manager when it can, otherwise opens its URL, then sends analytics.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace Windows
{
    public class OfferWallWindow : BaseWindow
    {
        [Inject] private OfferWallController _offerWallLoadingController;
        [Inject] private IAnalyticsController _analyticsController;
        [Inject] private CrossPromoAnalyticsController _crossPromoAnalyticsController;

        /// <summary>
        /// Fixed pools of slots; banners beyond a pool's size are not shown.
        /// </summary>
        [SerializeField] private List<OfferWallBanner> _bigOffers = new List<OfferWallBanner>();
        [SerializeField] private List<OfferWallBanner> _smallOffers = new List<OfferWallBanner>();

        [SerializeField] private float _bigOfferSize;
        [SerializeField] private float _smallOfferSize;
        [SerializeField] private float _headerSize;

        [SerializeField] private Transform _smallOffersParent;
        [SerializeField] private Vector3 _defaultPosition;
        [SerializeField] private tk2dSlicedSprite _background;

        [SerializeField] private Transform _content;

        [SerializeField] private float _xOffsetSmallLeft;
        [SerializeField] private float _xOffsetSmallRight;
        [SerializeField] private float _xOffsetSmallMiddle;

        private bool _isAppPaused;

        private CrossPromoBannerInfo _currentInfo;

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);

            InitializeBanners();

            UpdateWindow();
            SendShowViewAnalytics();
        }

        public override void OnClose()
        {
            base.OnClose();
        }

        private void SendShowViewAnalytics()
        {
            // The view event counts every loaded banner, while show events go only to banners with
            // StatsSendShow set.
            _analyticsController.SendCrossPromoScreenViewEvent(CrossPromoType.OfferWall, _offerWallLoadingController.LoadedBanners.Count);

            foreach (var banner in _offerWallLoadingController.LoadedBanners)
            {
                if (banner.BannerInfo.StatsSendShow == false)
                    continue;

                // The cross-promo analytics controller is re-initialized for each banner right
                // before its send.
                _crossPromoAnalyticsController.Initialize(_offerWallLoadingController.ClientInfo, banner.BannerInfo);
                _crossPromoAnalyticsController.SendShowEvent();
            }
        }

        private void InitializeBanners()
        {
            _bigOffers.ForEach(c => c.OnDownloadButtonClickAction = OnDownloadButtonClick);
            _smallOffers.ForEach(c => c.OnDownloadButtonClickAction = OnDownloadButtonClick);
        }

        private void UpdateWindow()
        {
            var loadedBanners = _offerWallLoadingController.LoadedBanners;
            // Only Big510 banners fill big slots, in load order.
            var loadedBigBanners = loadedBanners.Where(c => c.BannerInfo.Format.GetBannerType() == OfferWallBannerFormat.Size.Big510).ToList();
            for (int i = 0; i < _bigOffers.Count; i++)
            {
                // A slot is active only when a banner exists for its index: with 3 slots and 1
                // banner, only slot 0 shows.
                _bigOffers[i].gameObject.SetActive(i < loadedBigBanners.Count);
                if (i < loadedBigBanners.Count)
                    _bigOffers[i].Init(loadedBigBanners[i], loadedBanners.Count);
            }

            // The small block starts below the big ones: with 2 big banners it sits 2 ×
            // _bigOfferSize below _defaultPosition.
            _smallOffersParent.localPosition = _defaultPosition.AddY(-_bigOfferSize * loadedBigBanners.Count);

            var loadedSmallBanners = loadedBanners.Where(c => c.BannerInfo.Format.GetBannerType() == OfferWallBannerFormat.Size.Small250).ToList();
            for (int i = 0; i < _smallOffers.Count; i++)
            {
                _smallOffers[i].gameObject.SetActive(i < loadedSmallBanners.Count);
                if (i < loadedSmallBanners.Count)
                {
                    _smallOffers[i].Init(loadedSmallBanners[i], loadedBanners.Count);

                    float xPos = 0;
                    // Odd indexes go right and even indexes go left, except that a last banner at
                    // an even index is centered. With 3 small banners: left, right, middle; with
                    // 4: left, right, left, right.
                    if (i % 2 == 1)
                        xPos = _xOffsetSmallRight;
                    else if (i < loadedSmallBanners.Count - 1)
                        xPos = _xOffsetSmallLeft;
                    else
                        xPos = _xOffsetSmallMiddle;

                    _smallOffers[i].transform.localPosition = _smallOffers[i].transform.localPosition.SetX(xPos);
                }
            }

            // Height is the header, plus one small row per pair of small banners rounded up, plus
            // one row per big banner: with 3 small and 1 big banner it is header + 2 small rows +
            // 1 big row.
            _background.dimensions = new UnityEngine.Vector2(_background.dimensions.x, _headerSize + _smallOfferSize * (loadedSmallBanners.Count / 2 + loadedSmallBanners.Count % 2) +
                _bigOfferSize * loadedBigBanners.Count);
        }

        /// <summary>
        /// Encapsulates the bounds of active renderers under _content; a new Bounds starts at the
        /// origin with zero size, so the origin is always inside the result.
        /// </summary>
        private Bounds GetBounds()
        {
            Bounds b = new Bounds();
            foreach (Renderer r in _content.GetComponentsInChildren<Renderer>(false))
            {
                b.Encapsulate(r.bounds);
            }
            return b;
        }

        private void Update()
        {
            // Reset to zero first so the bounds are measured from the unshifted position, then
            // shifted so their vertical center lands at zero.
            _content.localPosition = Vector3.zero;
            _content.localPosition = Vector3.zero.SetY(-GetBounds().center.y);
        }

        private void OnDownloadButtonClick(CrossPromoBannerInfo info)
        {
            _currentInfo = info;
            bool needOpenBrowser = false;

            // CustomSchemeUrl is used as the package name passed to the launch-intent lookup.
            var bundleId = info.CustomSchemeUrl;
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"); 

            AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager"); 

            Debug.LogWarning($"OfferWallWindow: bundleId = {bundleId}");
            AndroidJavaObject launchIntent = null; 
            // An exception from the lookup, or a null intent, means no launchable app, so the
            // banner URL opens instead.
            try 
            {
                launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", bundleId);
            }
            catch (System.Exception) 
            { 
                needOpenBrowser = true;
            } 
            if (needOpenBrowser || launchIntent == null)
            {
                Application.OpenURL(info.Url);
            }
            else
            {
                currentActivity.Call("startActivity",launchIntent);
            }

            // Disposes the Java object wrappers once the launch or URL open is done.
            unityPlayer.Dispose();
            currentActivity.Dispose();
            packageManager.Dispose();
            if (launchIntent != null)
                launchIntent.Dispose();

            // The open-app event is sent on every tap; the click event only when StatsSendShow is
            // set.
            _analyticsController.SendCrossPromoOpenAppEvent(info.ProjectSlug, CrossPromoType.OfferWall, _offerWallLoadingController.LoadedBanners.Count);

            if (info.StatsSendShow == false)
                return;

            _crossPromoAnalyticsController.Initialize(_offerWallLoadingController.ClientInfo, info);
            _crossPromoAnalyticsController.SendClickEvent();
        }
    }
}
