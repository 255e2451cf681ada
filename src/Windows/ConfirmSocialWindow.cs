/*
 * Asks the player to log in to the social network given in ConfirmSocialWindowParams and shows
 * that network's icon. The login button checks connectivity, then blocks user closing, hides
 * itself and starts the indication before calling Login. The OnLoginFinished subscription, made in
 * Initialize and removed in OnClose, delivers the result. That result ends the indication, allows
 * closing again and closes the window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Windows
{
    public class ConfirmSocialWindowParams : BaseWindowParams
    {
        public SocialNetworkType SocialType;

        public ConfirmSocialWindowParams(SocialNetworkType socialType)
        {
            SocialType = socialType;
        }
    }

    public class ConfirmSocialWindow : BaseWindow
    {
        public tk2dSprite SocialIcon;
        [Serializable]
        public class SocialIconData
        {
            public SocialNetworkType SocialType;
            public string SpriteName;
        }
        /// <summary>
        /// The first entry matching the network type supplies the sprite name; with no entry,
        /// SetSprite receives null.
        /// </summary>
        public List<SocialIconData> SocialIconsData=new List<SocialIconData>();
        
        public BaseAsyncIndication Indication;

        public GameObject Button;

        [Inject]
        private ISocialController _socialController;
        [Inject]
        private IAnalyticsController _analyticsController;

        private ConfirmSocialWindowParams _params;

        public override void Initialize(BaseWindowParams @params)
        {
            // Subscribes before base.Initialize; OnClose removes the handler.
            _socialController.OnLoginFinished += OnSocialLoginFinished;
            
            base.Initialize(@params);
            
            _params = @params as ConfirmSocialWindowParams;
            SocialIcon.SetSprite(GetSpriteNameForSocial(_params.SocialType));
            // Shown again on every Initialize, because StartIndication hides it.
            Button.SetActive(true);
        }

        public override void OnClose()
        {
            _socialController.OnLoginFinished -= OnSocialLoginFinished;
            base.OnClose();
        }

        private void OnSocialLoginFinished(LoginResponse loginResponse)
        {
            // Only CODE_SUCCESS counts as success, but the window closes for any response code.
            bool flagIsSuccess = loginResponse.Code == BaseResponse.CODE_SUCCESS;
            FinishIndication(flagIsSuccess);
			_windowsController.CloseWindow(WindowType.ConfirmSocial);
        }

        private void StartIndication()
        {
            // While login runs the window reports that the user may not close it; FinishIndication
            // restores this.
            _isUserCanCloseWindow = false;
            Button.SetActive(false);
            Indication.ReportOperationStart();
        }

        private void FinishIndication(bool value)
        {
            _isUserCanCloseWindow = true;
            Indication.ReportOperationEnd(value);
        }

        //	КНОПКИ	//
	
		private void LoginButtonClick()
		{
		    if (Application.internetReachability == NetworkReachability.NotReachable)
		    {
                _windowsController.OpenWindow(WindowType.NoConnection);
                return;
            }
			StartIndication();
            _socialController.Login(_params.SocialType, null, false);
		}

        private string GetSpriteNameForSocial(SocialNetworkType socialType)
        {
            foreach (var element in SocialIconsData) {
                if (element.SocialType==socialType)
                {
                    return element.SpriteName;
                }
            }
            return null;
        }
    }
}
