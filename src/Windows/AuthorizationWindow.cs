/*
 * Runs the social-network sign-in dialog as a four-state screen (Auth, Loading, Success, Fail),
 * each state being a GameObject group from StatesData. A network button checks reachability,
 * switches to Loading and publishes SocialLoginRequested; the result comes back through
 * ISocialController.OnLoginFinished, subscribed in Initialize and removed in OnClose, and selects
 * Success or Fail. Success closes the window after two seconds, while Fail offers a retry with the
 * same network. On close the caller's callback learns whether any network is now signed in.
 */
using Zenject;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Windows
{
    public class AuthorizationWindow : BaseWindow
    {
        public GameObject RuGroup;
        public GameObject EnGroup;
        [Space]
        public List<GameObject> AuthBonusItems = new List<GameObject>();
        public List<StateData> StatesData = new List<StateData>();
        public List<SocialData> SocialsData = new List<SocialData>();
        public TextMeshController LoadingMessage;
        public TextMeshController SuccessMessage;
        public tk2dSprite FailedButtonSocialIcon;

        [Inject]
        private ISocialController _socialController;
        [Inject]
        private IRewardsController _rewardsController;

        /// <summary>
        /// Network of the current attempt; the Loading message, the Fail icon and the retry all
        /// read it.
        /// </summary>
        private SocialNetworkType _currentSocialType = SocialNetworkType.None;
        private AuthorizationWindowParams _params;
        private bool _isFirstAuth;
        
        private void VkButtonClick()
        {
            Login(SocialNetworkType.VK);
        }

        private void FbButtonClick()
        {
            Login(SocialNetworkType.FB);
        }

        private void OkButtonClick()
        {
            Login(SocialNetworkType.OK);
        }

        /// <summary>
        /// With no connection only the NoConnection window opens and the state stays unchanged.
        /// </summary>
        private void Login(SocialNetworkType socialType)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                _windowsController.OpenWindow(WindowType.NoConnection);
                return;
            }

            PrepareToLogin(socialType);
            EventPublisher.Publish(new Events.SocialLoginRequested(socialType));
        }

        /// <summary>
        /// Same as Login but waits one second after showing Loading before publishing; Initialize
        /// uses it for auto-login.
        /// </summary>
        IEnumerator LoginWithDelay(SocialNetworkType socialType)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                _windowsController.OpenWindow(WindowType.NoConnection);
                yield break;
            }

            PrepareToLogin(socialType);
            yield return new WaitForSeconds(1f);
            EventPublisher.Publish(new Events.SocialLoginRequested(socialType));
        }

        private void PrepareToLogin(SocialNetworkType socialType)
        {
            // Cleared for the duration of the attempt; the Success and Fail states set it back to
            // true.
            _isUserCanCloseWindow = false;
            _currentSocialType = socialType;
            SwitchToState(State.Loading);
        }

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
            // Subscribed before any login can start, including the delayed auto-login below.
            _socialController.OnLoginFinished += OnSocialLoginFinished;
            // Requires AuthorizationWindowParams, since the cast result is dereferenced right
            // away.
            _params = @params as AuthorizationWindowParams;
            SwitchToState(State.Auth);
            // Maps the call reason to the analytics login reason; a reason with no case leaves
            // LoginCallReason as it was.
            switch (_params.CallReason)
            {
                case AuthWindowCallReason.InviteFriendsFromMap:
                    _analytics.LoginCallReason = LoginCallReason.JoinFriendsFromMap;
                    break;
                case AuthWindowCallReason.PlayButton:
                    _analytics.LoginCallReason = LoginCallReason.PlayWithFriends;
                    break;
                case AuthWindowCallReason.WinGame:
                    _analytics.LoginCallReason = LoginCallReason.WinGame;
                    break;
                case AuthWindowCallReason.AppTask:
                    _analytics.LoginCallReason = LoginCallReason.AppTask;
                    break;
				case AuthWindowCallReason.PostcardWindow:
					_analytics.LoginCallReason = LoginCallReason.PostcardWindow;
					break;
				case AuthWindowCallReason.OpenBagWindow:
                    _analytics.LoginCallReason = LoginCallReason.OpenBagWindow;
                    break;
                case AuthWindowCallReason.TreePost:
                    _analytics.LoginCallReason = LoginCallReason.TreePost;
                    break;
            }

            _analytics.SendAuthWindowScreenViewEvent();

            // AutoLogin of None, the constructor default, means the user must pick a network.
            if (_params.AutoLogin != SocialNetworkType.None)
            {
                StartCoroutine(LoginWithDelay(_params.AutoLogin));
            }
        }

        public override void OnClose()
        {
            base.OnClose();
            // Unsubscribing keeps a late login result from switching states of a closed window;
            // StopAllCoroutines below ends a pending auto-login or TimerToClose.
            _socialController.OnLoginFinished -= OnSocialLoginFinished;
            InvokeOnCloseCallback();
            StopAllCoroutines();
        }

        public override void OnFocus()
        {
            base.OnFocus();
        }

        private void InvokeOnCloseCallback()
        {
            if (_params.OnCloseCallback != null)
            {
                // Passes true when the social controller reports any current network, whether from
                // this attempt or an earlier one.
                _params.OnCloseCallback.Invoke(_socialController.GetCurrentType() != SocialNetworkType.None);
            }
        }

        private void OnSocialLoginFinished(LoginResponse loginResponse)
        {
            if (loginResponse.Code == BaseResponse.CODE_SUCCESS)
            {
                SwitchToState(State.Success);
                // _isFirstAuth records that the successful response carried a reward token.
                if (loginResponse.RewardToken)
                {
                    _isFirstAuth = true;
                }
            }
            else
            {
                SwitchToState(State.Fail);
            }
        }

        private void SwitchToState(State state)
        {
            // Hides every group first, leaving only the first group matching state visible;
            // GetStateData returns null for a state missing from StatesData, so each State needs
            // an entry.
            StatesData.ForEach(c => { c.Group.SetActive(false); });
            var data = GetStateData(state);
            data.Group.SetActive(true);

            switch (state)
            {
                case State.Auth:
                    AuthBonusItems.ForEach(c =>
                    {
                        // Bonus items appear only for users who have never signed in.
                        c.SetActive(_socialController.NeverLoginedBefore());
                    });
                    // RU shows RuGroup; every other language shows EnGroup.
                    var isRu = LanguageController.CurrentLanguage == LangType.RU;
                    RuGroup.SetActive(isRu);
                    EnGroup.SetActive(!isRu);
                    break;
                case State.Loading:
                    var message = string.Format(LanguageController.GetText(LangElement.AuthorizationWindow_ConnectingTo),
                        GetNameForSocial(_currentSocialType));
                    LoadingMessage.SetText(message);
                    break;
                case State.Success:
                    var messageSuccess = string.Format(LanguageController.GetText(LangElement.AuthorizationWindow_Connected),
                        GetNameForSocial(_currentSocialType));
                    SuccessMessage.SetText(messageSuccess);
                    // Closing is automatic after two seconds unless the user closes first, in
                    // which case OnClose stops the timer.
                    StartCoroutine(TimerToClose());
                    _isUserCanCloseWindow = true;
                    break;
                case State.Fail:
                    FailedButtonSocialIcon.SetSprite(GetSpriteNameForFailedIcon(_currentSocialType));
                    _isUserCanCloseWindow = true;
                    break;
            }
        }

        private StateData GetStateData(State state)
        {
            return StatesData.FirstOrDefault(c => c.State == state);
        }

        private string GetNameForSocial(SocialNetworkType socialType)
        {
            // Requires a SocialData for the network with a NameData for the current language,
            // since both FirstOrDefault results are dereferenced.
            return SocialsData.FirstOrDefault(c => c.SocialType == socialType).NamesData.FirstOrDefault(c => c.Language == LanguageController.CurrentLanguage).Name;
        }

        private string GetSpriteNameForFailedIcon(SocialNetworkType socialType)
        {
            return SocialsData.FirstOrDefault(c => c.SocialType == socialType).FailedIconSpriteName;
        }

        private void SuccessButtonClick()
        {
            CloseButtonClick();
        }

        private void FailedButtonClick()
        {
            // Retry goes through Login again, so the reachability check and the Loading state
            // repeat.
            Login(_currentSocialType);
        }

        IEnumerator TimerToClose()
        {
            yield return new WaitForSeconds(2);
            SuccessButtonClick();
        }

        public enum State
        {
            Auth,
            Loading,
            Success,
            Fail
        }

        /// <summary>
        /// Inspector-configured link from a State to the group shown for it.
        /// </summary>
        [System.Serializable]
        public class StateData
        {
            public State State;
            public GameObject Group;
        }

        /// <summary>
        /// Per-network inspector data: localized display names for the Loading and Success messages
        /// and the sprite for the Fail button.
        /// </summary>
        [System.Serializable]
        public class SocialData
        {
            public SocialNetworkType SocialType;
            public List<NameData> NamesData;
            public string FailedIconSpriteName;

            [System.Serializable]
            public class NameData
            {
                public LangType Language;
                public string Name;
            }
        }
    }

    /// <summary>
    /// Arguments for opening the window: the close callback, the reason used for analytics, and an
    /// optional network to sign in with automatically.
    /// </summary>
    public class AuthorizationWindowParams : BaseWindowParams
    {
        public Action<bool> OnCloseCallback;
        public AuthWindowCallReason CallReason;
        public SocialNetworkType AutoLogin;

        public AuthorizationWindowParams(Action<bool> onCloseCallback, AuthWindowCallReason callReason, SocialNetworkType autoLogin = SocialNetworkType.None)
        {
            OnCloseCallback = onCloseCallback;
            CallReason = callReason;
            AutoLogin = autoLogin;
        }
    }
}
