/*
 * Drives the settings window in both the menu and map scenes. It mirrors the sound and music
 * options on two slider pairs and switches language-specific social buttons. It also hides fixed
 * child objects by path. Buttons publish sound, music and logout requests, or open other windows.
 * The social group buttons go through OpenSocialGroup, which may log in first. During login or
 * logout, StartIndication blocks closing and the group button colliders. The social controller's
 * finish events then call FinishIndication and redraw. Event subscriptions made in Initialize are
 * removed in OnClose.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using Zenject;

namespace Windows
{
    public class SettingsWindow : BaseWindow
    {
        /// <summary>
        /// Per-network icon sprite name and avatar scale, looked up by socialType.
        /// </summary>
        [Serializable]
        public class SocialIconData
        {
            public SocialNetworkType socialType;
            public string spriteName;
            public Vector3 photoScale;
        }

        [Inject]
        private ISocialController _socialController;
        
        [Inject]
        private AvatarController _avatarController;
        
        [Inject]
        private IScenesController _scenesController;

        [Inject]
        private IRewardsController _rewardsController;

        public SliderControl SoundSliderForMenu;
        public SliderControl MusicSliderForMenu;
        public GameObject SocialButtonsRus;
        public GameObject SocialButtonsEng;

        public GameObject SocialLoginGroup;
        public TextMeshController UserName;
        public tk2dSprite UserSocialIcon;
        public GameObject UserAvatar;
        public GameObject DefaultAvatar;
        public BaseAsyncIndication LogoutIndication;

        public List<SocialIconData> SocialIconsData = new List<SocialIconData>();

        public GameObject MapSettingsGroup;
        public GameObject MenuSettingsGroup;

        public SliderControl SoundSliderForMap;
        public SliderControl MusicSliderForMap;

        public Collider FbGroupButtonCollider;
        public Collider OkGroupButtonCollider;
        public Collider FbGroupEnButtonCollider;

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
            // Each subscription has a matching removal in OnClose; a language change redraws the
            // whole window.
            _avatarController.OnAvatarLoaded += OnAvatarLoaded;
            LanguageController.OnLanguageChanged += OnLanguageChanged;
            _socialController.OnLogoutFinished += OnSocialLogoutFinished;
            _socialController.OnLoginFinished += OnSocialLoginFinished;
            UpdateWindow();
        }

        public override void OnClose()
        {
            _avatarController.OnAvatarLoaded -= OnAvatarLoaded;
            LanguageController.OnLanguageChanged -= OnLanguageChanged;
            _socialController.OnLogoutFinished -= OnSocialLogoutFinished;
            _socialController.OnLoginFinished -= OnSocialLoginFinished;
            base.OnClose();
        }

        #region CALLBACKS

        private void OnAvatarLoaded(LoadedAvatarData avatarData)
        {
            UpdateAvatar(avatarData);
        }

        private void OnLanguageChanged()
        {
            UpdateWindow();
        }

        #endregion

        #region PRIVATE METHODS

        #region social

        private void OnSocialLogoutFinished()
        {
            UpdateWindow();
            FinishIndication(true);
        }

        private void OnSocialLoginFinished(LoginResponse loginResponse)
        {
            // Only CODE_SUCCESS counts as success; the indication is finished before the redraw
            // either way.
            var result = loginResponse.Code == BaseResponse.CODE_SUCCESS;
            FinishIndication(result);
            UpdateWindow();
            if (!result)
            {
                return;
            }
            // After a successful login, an FB or OK login opens that network's group page; other
            // types open nothing here.
            switch (loginResponse.Type)
            {
                case SocialNetworkType.FB:
                    Application.OpenURL("https://www.facebook.com/Merry-Xmas-918085564928297");
                    break;
                case SocialNetworkType.OK:
                    Application.OpenURL("https://ok.ru/group/52691702186195");
                    break;
            }
        }

        #endregion

        private void UpdateWindow()
        {
            // Both slider pairs read the same options, so the menu and map copies always match
            // after a redraw.
            MusicSliderForMenu.FastActive(UserDataHolder.Options.Music);
            SoundSliderForMenu.FastActive(UserDataHolder.Options.Sound);

            MusicSliderForMap.FastActive(UserDataHolder.Options.Music);
            SoundSliderForMap.FastActive(UserDataHolder.Options.Sound);

            SocialButtonsRus.SetActive(LanguageController.CurrentLanguage == LangType.RU);
            SocialButtonsEng.SetActive(LanguageController.CurrentLanguage == LangType.EN);


            // Exactly one of the two groups is active: the menu group in the Menu scene, the map
            // group elsewhere.
            MapSettingsGroup.SetActive(_scenesController.CurrentScene!=SceneId.Menu);
            MenuSettingsGroup.SetActive(_scenesController.CurrentScene == SceneId.Menu);
            
            // These children are hidden by hierarchy path on every redraw; a renamed path makes
            // Find return null and throws.
            MenuSettingsGroup.transform.Find("SocialGroup").gameObject.SetActive(false);
            MenuSettingsGroup.transform.Find("ButtonsGroup/LangSelector").gameObject.SetActive(false);
            MenuSettingsGroup.transform.Find("ButtonsGroup/HelpButton").gameObject.SetActive(false);
            MenuSettingsGroup.transform.Find("PrivatePolicy").gameObject.SetActive(false);
            MenuSettingsGroup.transform.Find("Underline").gameObject.SetActive(false);
            MapSettingsGroup.transform.Find("LanguageGroup").gameObject.SetActive(false);
            MapSettingsGroup.transform.Find("PrivatePolicy").gameObject.SetActive(false);
            MapSettingsGroup.transform.Find("Underline").gameObject.SetActive(false);
            // Every redraw resets the avatar to the default and hides the login group, so a loaded
            // avatar is replaced until OnAvatarLoaded fires again.
            HideLoginGroup();
        }

        /// <summary>
        /// A null texture leaves the current avatar untouched. The scale comes from the current
        /// network's SocialIconsData entry, or Vector3.zero when none matches. The sprite covers
        /// the whole texture with a centred pivot at 1.4 pixels per unit, so a 140-pixel-wide
        /// texture is 100 units wide.
        /// </summary>
        private void UpdateAvatar(LoadedAvatarData avatarData)
        {
            if (avatarData.Texture == null)
            {
                return;
            }
            UserAvatar.transform.localScale = GetScaleForSocial(_socialController.GetCurrentType());
            var rect = new Rect(0, 0, avatarData.Texture.width, avatarData.Texture.height);
            var pivot = new Vector2(0.5f, 0.5f);
            UserAvatar.GetComponent<SpriteRenderer>().sprite = Sprite.Create(avatarData.Texture, rect, pivot,
                1.4f);
            UserAvatar.gameObject.SetActive(true);
            DefaultAvatar.SetActive(false);
        }

        /// <summary>
        /// Blocks closing and the group button colliders while a login or logout is running.
        /// FinishIndication restores both but does not show SocialLoginGroup again.
        /// </summary>
        private void StartIndication()
        {
            _isUserCanCloseWindow = false;
            SwitchGroupButtonsColliders(false);
            SocialLoginGroup.SetActive(false);
            LogoutIndication.ReportOperationStart();
        }

        private void FinishIndication(bool value)
        {
            _isUserCanCloseWindow = true;
            SwitchGroupButtonsColliders(true);
            LogoutIndication.ReportOperationEnd(value);
        }

        private void SwitchGroupButtonsColliders(bool value)
        {
            FbGroupButtonCollider.enabled = value;
            FbGroupEnButtonCollider.enabled = value;
            OkGroupButtonCollider.enabled = value;
            
        }

        /// <summary>
        /// Returns the first matching sprite name, or string.Empty when no entry matches.
        /// </summary>
        private string GetSpriteNameForSocial(SocialNetworkType socialType)
        {
            foreach (var data in SocialIconsData)
            {
                if (data.socialType == socialType)
                {
                    return data.spriteName;
                }
            }
            return string.Empty;
        }

        private Vector3 GetScaleForSocial(SocialNetworkType socialType)
        {
            foreach (var data in SocialIconsData)
            {
                if (data.socialType == socialType)
                {
                    return data.photoScale;
                }
            }
            return Vector3.zero;
        }

        private void HideLoginGroup()
        {
            UserAvatar.gameObject.SetActive(false);
            DefaultAvatar.SetActive(true);
            SocialLoginGroup.SetActive(false);
        }


        private void LanguageButtonClick()
        {
            _windowsController.OpenWindow(WindowType.Language);
        }

        private void SoundSliderClick()
        {
            EventPublisher.Publish(new Events.SwitchSoundRequested());
        }

        private void MusicSliderClick()
        {
            EventPublisher.Publish(new Events.SwitchMusicRequested());
        }

        /// <summary>
        /// Starts the indication before publishing; OnSocialLogoutFinished later redraws and ends
        /// it with success.
        /// </summary>
        private void LogoutButtonClick()
        {
            StartIndication();
            EventPublisher.Publish(new Events.SocialLogoutRequested());
        }

        private void HelpButtonClick()
        {
            _windowsController.OpenWindow(WindowType.Help);
        }

        private void FbButtonClick()
        {
            OpenSocialGroup(SocialNetworkType.FB);
        }

        private void OkButtonClick()
        {
            OpenSocialGroup(SocialNetworkType.OK);
        }

        private void VkButtonClick()
        {
            OpenSocialGroup(SocialNetworkType.VK);
        }
        private void PrivacyPolicyButtonClick()
        {
            Application.OpenURL("http://studio.example/privacypolicy/en.html");
        }

        /// <summary>
        /// Offline opens NoConnection. Logged in to another network opens ConfirmSocial for the
        /// requested one, and logged in to VK opens the VkGroup window. Logged in to FB or OK
        /// already does nothing further. Not logged in starts a login: for example FB login, and on
        /// success OnSocialLoginFinished opens the FB group page.
        /// </summary>
        private void OpenSocialGroup(SocialNetworkType socialType)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)

            {
                _windowsController.OpenWindow(WindowType.NoConnection);
                return; 
            }
            if (_socialController.IsLogined())
            {
                if (_socialController.GetCurrentType() != socialType)
                {
                    _windowsController.OpenWindow(WindowType.ConfirmSocial, new ConfirmSocialWindowParams(socialType));
                    return;
                }
                if (socialType == SocialNetworkType.VK)
                {
                    _windowsController.OpenWindow(WindowType.VkGroup);
                    return;
                }
            }
            else
            {
                StartIndication();
                _socialController.Login(socialType);
            }
        }

        #endregion
    }
}
