/*
 * Window offering an ad for a reward: Initialize shows the message with Constants.AD_REWARD and
 * logs a screen view, and the get button closes the window before showing the ad.
 */
using Zenject;

namespace Windows
{
    public class AdWindow : BaseWindow
    {
        public TextMeshController MessageText;
        
        [Inject]
        private readonly IAdsController _adsController;

        [Inject]
        private readonly IAnalyticsController _analyticsController;

        private void GetButtonClick()
        {
            _windowsController.CloseWindow(WindowType.Ad, true);
            _adsController.ShowAd();
        }

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
            MessageText.SetText(LangElement.AdWindow_Text, Constants.AD_REWARD);
            _analyticsController.SendPaidAdScreenViewEvent();
        }

        public override void OnClose()
        {
            base.OnClose();
        }
    }
}
