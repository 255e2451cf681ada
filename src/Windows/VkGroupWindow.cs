/*
 * Shows two group buttons whose labels depend on whether the player is a member of each group. On
 * opening and after each successful login, it sends two asynchronous membership queries through
 * the VK mobile adapter. Each reply sets its flag and refreshes both labels. A button opens the
 * group link when the player is logged in to VK. It asks to confirm a switch when logged in to
 * another network, and starts a VK login otherwise. During that login the group is hidden and
 * closing is blocked.
 */
using System;
using JsonObject;
using HttpUtils = IntegrationData.HttpUtils;

using UnityEngine;
using Zenject;


namespace Windows
{
    public class VkGroupWindow : BaseWindow
    {
        [Inject]
        private ISocialController _socialController;

        [Inject]
        private IIntegrationController _integrationController;

        /// <summary>
        /// Each constant serves both as the link opened by its button and as the group key passed
        /// to the membership query.
        /// </summary>
        private const string OFFICIAL_GROUP_URL = "http://vk.com/vkgames";
        private const string NY2_GROUP_URL = "https://vk.com/s_novym_godom_game";

        [SerializeField] private TextMeshController _thButtonText;
        [SerializeField] private TextMeshController _officialButtonText;

        [SerializeField] private BaseAsyncIndication _infication;
        [SerializeField] private GameObject _group;

        /// <summary>
        /// Both flags start false, so both labels show the join text until a successful reply says
        /// otherwise.
        /// </summary>
        private bool _isGameGroupMember;
        private bool _isOfficialGroupMember;
        
        public override void Initialize(BaseWindowParams @params)
        {
            _socialController.OnLoginFinished += OnSocialLoginFinished;
            base.Initialize(@params);
            _group.SetActive(true);
            CheckGroups();
        }

        public override void OnClose()
        {
            _socialController.OnLoginFinished -= OnSocialLoginFinished;
            base.OnClose();
        }

        private void OfficialGroupButtonClick()
        {
            OpenGroup(OFFICIAL_GROUP_URL);
        }

        private void GameGroupButtonClick()
        {
            OpenGroup(NY2_GROUP_URL);
        }

        /// <summary>
        /// Offline opens NoConnection. A VK session opens the URL, and another network's session
        /// opens ConfirmSocial for VK. No session starts a VK login, whose result arrives in
        /// OnSocialLoginFinished.
        /// </summary>
        private void OpenGroup(string url)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                _windowsController.OpenWindow(WindowType.NoConnection);
                return;
            }
            if (_socialController.IsLogined())
            {
                if (_socialController.GetCurrentType() == SocialNetworkType.VK)
                {
                    Application.OpenURL(url);
                }
                else
                {
                    _windowsController.OpenWindow(WindowType.ConfirmSocial, 
                        new ConfirmSocialWindowParams(SocialNetworkType.VK));
                }
            }
            else
            {
                StartIndication();
                _socialController.Login(SocialNetworkType.VK);
            }
        }

        /// <summary>
        /// The group is hidden and closing is blocked until FinishIndication brings both back.
        /// </summary>
        private void StartIndication()
        {
            _isUserCanCloseWindow = false;
            _group.SetActive(false);
            _infication.ReportOperationStart();
        }

        private void FinishIndication(bool value)
        {
            _isUserCanCloseWindow = true;
            _group.SetActive(true);
            _infication.ReportOperationEnd(value);
        }

        /// <summary>
        /// The two queries run independently; each callback redraws both labels, so their order of
        /// arrival does not matter.
        /// </summary>
        private void CheckGroups()
        {
            var mobileAdapter = _integrationController.GetVkModileAdapter();
            mobileAdapter.PerformIsMember(
                OFFICIAL_GROUP_URL,
                OnOfficialGroupMemberFinished);
            mobileAdapter.PerformIsMember(
                NY2_GROUP_URL,
                OnGameGroupMemberFinished);
        }

        /// <summary>
        /// Only a Success reply is parsed; any other reply leaves the flag unchanged but still
        /// redraws. A "response" of 1 means member, so 1 gives true and 0 gives false.
        /// </summary>
        private void OnOfficialGroupMemberFinished(HttpUtils.HttpResponse res)
        {
            switch (res.Type)
            {
                case HttpUtils.HttpResponseType.Success:
                    var vkRes = new JSON(res.www.text);
                    _isOfficialGroupMember = vkRes.ToInt("response") == 1;
                    break;
            }
            UpdateButtonText();
        }

        private void OnGameGroupMemberFinished(HttpUtils.HttpResponse res)
        {
            switch (res.Type)
            {
                case HttpUtils.HttpResponseType.Success:
                    var vkRes = new JSON(res.www.text);
                    _isGameGroupMember = vkRes.ToInt("response") == 1;
                    break;
            }
            UpdateButtonText();
        }

        /// <summary>
        /// Each label chooses between two fixed strings by its own membership flag.
        /// </summary>
        private void UpdateButtonText()
        {
            _thButtonText.SetText(_isGameGroupMember ? "Перейти" : "Вступить");
            _officialButtonText.SetText(_isOfficialGroupMember ? "Перейти" : "Вступить");
        }

        /// <summary>
        /// The indication is finished whatever the outcome; only a successful login queries
        /// membership again. It does not open the URL that was clicked.
        /// </summary>
        private void OnSocialLoginFinished(LoginResponse loginResponse)
        {
            var result = loginResponse.Code == BaseResponse.CODE_SUCCESS;
            FinishIndication(result);
            if (!result)
            {
                return;
            }
            CheckGroups();
        }
    }
}
