/*
 * Lets the player pick friends, then sends them either game invites or life requests. Setup comes
 * from the WindowTypeData entry that matches the params' window type. The send button appears only
 * while at least one friend is selected. Pressing it starts the inherited focus and indication
 * handling, then calls the social controller. Its invite-finished or message-finished event
 * completes the indication and closes the window. Closing unsubscribes those events and runs the
 * params callback.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using Zenject;


namespace Windows
{
    public class SelectFriendsWindow : SocialActivityWindow
    {
        /// <summary>
        /// Per-window-type setup, set in the inspector: which friends list to load and which title
        /// and button text to show.
        /// </summary>
        [Serializable]
        public class WindowTypeData
        {
            public SelectFriendsWindowType WindowType;
            public FriendsListType FriendsListType;
            public LangElement TitleElement;
            public LangElement ButtonElement;
        }

        [Inject]
        private IFBStatController _fbStatController;

        public FriendsList FriendsList;
        public TextMeshController TitleText;
        public TextMeshController ButtonText;
        public TextMeshController DisabledButtonText;
        public GameObject Button;
        public GameObject DisabledButton;
        public List<WindowTypeData> TypesData = new List<WindowTypeData>();
        public BaseAsyncIndication Indication;
        
        private InviteData _inviteData;
        private SelectFriendsWindowParams _params;

        public override void Initialize(BaseWindowParams @params)
        {
            // These three subscriptions are matched by removals in OnClose; the completion events
            // are what close the window after a send.
            FriendsList.OnSelectedChange += OnFriendsSelectedChange;
            _socialController.OnInviteFinished += OnInviteFinished;
            _socialController.OnSendMessageFinished += OnSendMessageFinished;
            base.Initialize(@params);

            _params = @params as SelectFriendsWindowParams;
            
            // The screen-view event is sent only for the invite flavour, with the reason that
            // opened the window.
            if (_params.WindowType == SelectFriendsWindowType.SendInvite)
            {
                _analytics.SendInviteScreenView(_params.InviteFriendsCallReason);
            }
            UpdateWindow();
        }

        public override void OnClose()
        {
            FriendsList.OnSelectedChange -= OnFriendsSelectedChange;
            _socialController.OnInviteFinished -= OnInviteFinished;
            _socialController.OnSendMessageFinished -= OnSendMessageFinished;
            base.OnClose();
            if (_params.Callback != null)
            {
                _params.Callback();
            }
        }

        #region PRIVATE METHODS

        private void UpdateWindow()
        {
            // GetData returns null if TypesData has no entry for the type, and the next lines
            // would then throw.
            var data = GetData(_params.WindowType);
            TitleText.SetText(LanguageController.GetText(data.TitleElement));
            ButtonText.SetText(LanguageController.GetText(data.ButtonElement));
            DisabledButtonText.SetText(LanguageController.GetText(data.ButtonElement));

            // When requesting lives, friends already asked are filtered out. The filter is cleared
            // first so filters from earlier openings do not pile up.
            if (_params.WindowType == SelectFriendsWindowType.RequestLives)
            {
                FriendsList.ClearFilter();
                FriendsList.AddFilter(_socialController.AlreadyRequestedLives);
            }

            // Init runs after the filter is set, so the filter applies to the loaded list.
            FriendsList.Init(data.FriendsListType);
        }

        /// <summary>
        /// Hides the send button while the operation runs; the base class calls this from
        /// HandleFocus.
        /// </summary>
        protected override void IndicationStart()
        {
            Button.SetActive(false);
            Indication.ReportOperationStart();
        }

        protected override void IndicationFinish(bool isSuccess)
        {
            Indication.ReportOperationEnd(isSuccess);
        }

        /// <summary>
        /// The offline check comes before HandleFocus, so no indication starts and closing stays
        /// allowed when there is no connection.
        /// </summary>
        private void ButtonClick()
        {          
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                _windowsController.OpenWindow(WindowType.NoConnection);
                return;
            }
            // With default arguments this marks the overlay as called, starts the indication and
            // blocks the player from closing the window.
            HandleFocus();
            switch (_params.WindowType)
            {
                case SelectFriendsWindowType.SendInvite:
                    SendInvites();
                    break;
                case SelectFriendsWindowType.RequestLives:
                    RequestLives();
                    break;
            }
        }

        private void SendInvites()
        {
            var selectedProfiles = FriendsList.GetSelectedItems();

            // One of four message texts is picked; Random.Range with int bounds excludes the
            // maximum, so indices 0 to 3.
            var randomNames = new List<LangElement>
            {
                LangElement.Post_PlayWithFriends_1,
                LangElement.Post_PlayWithFriends_2,
                LangElement.Post_PlayWithFriends_3,
                LangElement.Post_PlayWithFriends_4,
            };
            var msgName = randomNames[UnityEngine.Random.Range(0, randomNames.Count)];
            var message = LanguageController.GetText(msgName);
            // The link set carries one link for each of the FB, VK and OK network types.
            _inviteData = new InviteData(message, "https://apps.facebook.com/merryxmasgame");
            _inviteData.LinkSet.Add(SocialNetworkType.FB, "https://apps.facebook.com/merryxmasgame");
            _inviteData.LinkSet.Add(SocialNetworkType.VK, "http://vk.com/appVK_APP_ID");
            _inviteData.LinkSet.Add(SocialNetworkType.OK, "http://ok.ru/game/goodies");
            // Selected friends' Uids are copied into an array in selection order.
            _inviteData.UserIds = new string[selectedProfiles.Count];
            for (int i = 0; i < selectedProfiles.Count; ++i)
            {
                _inviteData.UserIds[i] = selectedProfiles[i].Uid;
            }
            _socialController.Invite(_inviteData);
            // Analytics and stat logging use the selected count right after Invite is called,
            // without waiting for the result.
            _analytics.SendInviteInvitation(_params.InviteFriendsCallReason, selectedProfiles.Count);
            _fbStatController.LogInvite(selectedProfiles.Count);

            // A viral-quest invite also reports the app-task invitation event, matching the reason
            // QuestWindow publishes.
            if (_params.InviteFriendsCallReason == InviteFriendsCallReason.FromViralQuest)
            {
                _analytics.SendAppTaskInvitationEvent(selectedProfiles.Count);
            }
        }

        private void RequestLives()
        {
            var message = LanguageController.GetText(LangElement.Mail_Life_Ask);
            _inviteData = new InviteData(message, "https://apps.facebook.com/merryxmasgame");
            var selectedProfiles = FriendsList.GetSelectedItems();
            var socialIds = new List<string>();
            // Same Uid collection as SendInvites, built through a list instead of an indexed
            // array.
            selectedProfiles.ForEach(s => socialIds.Add(s.Uid));
            _inviteData.UserIds = socialIds.ToArray();
            _socialController.SendPostMessage(_inviteData, PostMessageType.Lives);
            _analytics.SendRestoreAttemptsNotificationEvent(
                _params.LivesWindowCallReason, socialIds.Count);
            _fbStatController.LogRequest(socialIds.Count);
        }

        /// <summary>
        /// Both completion handlers ignore the returned data and pass only the success flag on.
        /// </summary>
        private void OnInviteFinished(bool result, InviteData data)
        {
            HandleAndClose(result);
        }

        private void OnSendMessageFinished(InviteData data, PostMessageType type, bool success)
        {
            HandleAndClose(success);
        }

        /// <summary>
        /// Finishes the focus handling with the result, then closes the window whether the send
        /// succeeded or not.
        /// </summary>
        private void HandleAndClose(bool resultOrSuccess)
        {
            HandleFocus(true, resultOrSuccess);
            _windowsController.CloseWindow(WindowType.SelectFriends);
        }

        private WindowTypeData GetData(SelectFriendsWindowType type)
        {
            foreach (var data in TypesData)
            {
                if (data.WindowType == type)
                {
                    return data;
                }                
            }
            return null;
        }
        
        #endregion
        #region CALLBACKS

        /// <summary>
        /// Send and disabled buttons swap: for example 0 selected shows only the disabled one, 3
        /// selected shows only the send one.
        /// </summary>
        private void OnFriendsSelectedChange()
        {
            var selected = FriendsList.GetSelectedItems();            
            Button.SetActive(selected.Count > 0);
            DisabledButton.SetActive(selected.Count <= 0);
        }
        #endregion
    }
}
