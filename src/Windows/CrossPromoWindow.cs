/*
 * Shows a promoted app and, on play, launches it or opens its URL. Initialize reads ProjectSlug,
 * Url and CustomSchemeUrl from the JSON in CrossPromoWindowParams. It reparents the cached sprite
 * under this window and hides the window's own Image renderer. Play asks Android for a launch
 * intent for the package named by CustomSchemeUrl and falls back to opening Url. Both buttons tell
 * CrossPromoController whether the app was opened and close the window, and OnClose runs the
 * params callback.
 */
using System;
using UnityEngine;
using Zenject;

namespace Windows
{
    public class CrossPromoWindowParams : BaseWindowParams
    {
        public JsonObject.JSON Json;
        public tk2dSprite CachedSprite;
        public Action Callback;

        public CrossPromoWindowParams(JsonObject.JSON json, tk2dSprite cachedSprite, Action callback)
        {
            Json = json;
            CachedSprite = cachedSprite;
            Callback = callback;
        }
    }

    public class CrossPromoWindow : BaseWindow
    {
        public tk2dSprite Image;

        private string _url;
        private string _customSchemeUrl;
        private Action<bool> _clickCallback;
        private string _projectName;

        private CrossPromoWindowParams _params;

        private bool _isAppPaused;

        [Inject]
        private CrossPromoController _crossPromoController;
        [Inject]
        private IAnalyticsController _analyticsController;

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);

            _params = @params as CrossPromoWindowParams;
            _projectName = _params.Json.ToString("ProjectSlug");

            _url = _params.Json.ToString("Url");

            _customSchemeUrl = _params.Json.ToString("CustomSchemeUrl");

            // The cached sprite becomes a child of this window at the local origin with scale 90
            // and a visible renderer.
            _params.CachedSprite.transform.parent = transform;
            _params.CachedSprite.transform.localScale = new Vector2(90, 90);
            _params.CachedSprite.transform.localPosition = new Vector3(0, 0, 0);
            _params.CachedSprite.GetComponent<MeshRenderer>().enabled = true;

            // Image only takes sprite 0 of the cached sprite's collection and stays hidden; the
            // reparented sprite is what shows.
            Image.SetSprite(_params.CachedSprite.Collection, 0);
            Image.GetComponent<MeshRenderer>().enabled = false;
        }

        public override void OnClose()
        {
            base.OnClose();
            if(_params.Callback!=null)
            {
                _params.Callback.Invoke();
            }
        }

        /// <summary>
        /// Uses the Unity Android bridge to reach the current activity and its package manager.
        /// </summary>
        private void PlayButtonClicked()
        {
            var wasErrorWithIntent = false;

            string bundleId = _customSchemeUrl;
        
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");

            AndroidJavaObject LaunchIntent = null;
            Debug.LogWarning("CrossPromoWindow: bundleId = " + bundleId);
	        try
            {
               // getLaunchIntentForPackage returns null when no such package is installed; an
               // exception from the call is treated the same way.
               LaunchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage",bundleId);
            }
            catch (Exception)
            {
                wasErrorWithIntent = true;
            }

            // With no launch intent the Url is opened instead.
            if(wasErrorWithIntent || LaunchIntent == null)
            {
                Application.OpenURL(_url);
            }
            else
            {
                currentActivity.Call("startActivity",LaunchIntent);
            }

            // Releases the Java references once they are no longer needed; LaunchIntent only when
            // one was obtained.
            unityPlayer.Dispose();
            currentActivity.Dispose();
            packageManager.Dispose();
            if (LaunchIntent != null)
            {
                LaunchIntent.Dispose();
            }


            // The controller is told true before the window closes; analytics follows with the
            // project name.
            _crossPromoController.CrossPromoWindowClosed(true);
            CloseCrossPromoWindow();

            _analyticsController.SendCrossPromoOpenAppEvent(_projectName, CrossPromoType.CrossPromo,0);
        }

        private void CloseButtonClicked()
        {
            // The window closes first and then the controller is told false, the reverse order of
            // PlayButtonClicked.
            CloseCrossPromoWindow();
            _crossPromoController.CrossPromoWindowClosed(false);
        }

        private void CloseCrossPromoWindow()
        {
            _windowsController.CloseWindow(WindowType.CrossPromo);
        }
    }
}
