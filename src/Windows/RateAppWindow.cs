/*
 * Asks the player to rate the app. The button opens the platform's store page, reports the press
 * and closes the window; closing runs the optional callback from RateAppWindowParams.
 */
using UnityEngine;

namespace Windows
{
    public class RateAppWindow : BaseWindow
    {
        private RateAppWindowParams _params;

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
            // The window must be opened with RateAppWindowParams: with another params type the
            // cast yields null, and OnClose then throws on _params.
            _params = @params as RateAppWindowParams;
        }

        public override void OnClose()
        {
            base.OnClose();
            // Invoked after base.OnClose, so the callback runs once the base close logic has
            // finished.
            if (_params.Callback != null)
            {
                _params.Callback();
            }
        }

        #region PRIVATE METHODS

        private void RateButtonClick()
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                _windowsController.OpenWindow(WindowType.NoConnection);
                return; 
            }
            var url = string.Empty;
            // The editor shares the Android branch, so playing in the editor follows the Android
            // store path.
            switch (Application.platform)
            {
                case RuntimePlatform.WindowsEditor:
                case RuntimePlatform.Android:
                    url = "market://details?id=com.example.merrychristmas";
                    break;
                case RuntimePlatform.IPhonePlayer:
                    url = "itms-apps://itunes.apple.com/app/idAPP_STORE_ID";
                    break;
            }

            Application.OpenURL(url);
            ViralController.ReportAppRatePressed();
            _windowsController.CloseWindow(WindowType.RateApp);
        }

        #endregion
    }
}
