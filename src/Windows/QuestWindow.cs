/*
 * Shows the viral app-task window: the coin reward, whether the quest condition is met, and a
 * claim button. On opening it subscribes to the social controller's server-sync event, so every
 * finished sync redraws the window from ViralController.CheckViralQuest. OnClose removes that
 * subscription. The invite button opens either a connection or authorization window, or publishes
 * an invite-friends request. The claim button checks the quest state again at click time. It then
 * either grants the coin reward and closes the window, or only closes it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Windows
{
    public class QuestWindow : BaseWindow
    {
        /// <summary>
        /// Scene references for one quest row, set in the inspector; UpdateWindow reads only the
        /// first entry of QuestsData.
        /// </summary>
        [Serializable]
        public class QuestData
        {
            public ViralQuestType QuestType;
            public GameObject Check;
            public GameObject InactiveButton;
            public GameObject ActiveButton;
            public List<SocialNetworkType> UnavailableSocials = new List<SocialNetworkType>();
        }

        [Inject]
        private ISocialController _socialController;
        [Inject]
        private IRewardsController _rewardsController;

        public TextMeshController Reward;
        public GameObject ActiveButton;
        public GameObject InactiveButton;
        public List<QuestData> QuestsData = new List<QuestData>();

        public override void Initialize(BaseWindowParams @params)
        {
            // Removed again in OnClose; keep the two in step, or the controller keeps calling a
            // closed window's handler.
            _socialController.OnServerSyncFinished += OnServerSyncFinished;
            base.Initialize(@params);
            UpdateWindow();
            _analytics.SendAppTaskScreenViewEvent();
        }


        public override void OnClose()
        {
            _socialController.OnServerSyncFinished -= OnServerSyncFinished;
            base.OnClose();
        }

        #region CALLBACKS

        #region social

        /// <summary>
        /// The sync result is ignored: the window is redrawn after both successful and failed
        /// syncs.
        /// </summary>
        private void OnServerSyncFinished(bool result)
        {
            UpdateWindow();
        }

        #endregion

        #endregion

        #region PRIVATE METHODS

        private void UpdateWindow()
        {
            // The shown amount is the same VIRAL_QUEST_COINS constant that GetRewardButtonClick
            // grants.
            Reward.SetText(Constants.VIRAL_QUEST_COINS.ToString());
            // Looked up by hierarchy path on every redraw; if the prefab path changes, Find
            // returns null and the .gameObject access throws.
            transform.Find("Layout/TasksGroup/Task3").gameObject.SetActive(false);
            var viralQuests = ViralController.CheckViralQuest();
            var questData = QuestsData[0];
            // For example, if the condition is met and AlreadyCompleted is false, the check mark
            // and the active claim button appear. If AlreadyCompleted is true, the check stays but
            // the claim button is hidden.
            var isQuestConditionMet = viralQuests[questData.QuestType];
            questData.InactiveButton.SetActive(!isQuestConditionMet);
            questData.ActiveButton.SetActive(isQuestConditionMet);
            questData.Check.SetActive(isQuestConditionMet);
            var isRewardGot = viralQuests[ViralQuestType.AlreadyCompleted];
            ActiveButton.SetActive(isQuestConditionMet && !isRewardGot);
            InactiveButton.SetActive(false);
        }

        /// <summary>
        /// Offline shows NoConnection; not logged in opens Authorization with the AppTask reason.
        /// Otherwise it publishes a request tagged FromViralQuest, the reason SelectFriendsWindow
        /// checks before sending its app-task invitation event.
        /// </summary>
        private void InviteFriendsButtonClick()
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                _windowsController.OpenWindow(WindowType.NoConnection);
                return; 
            }
            if (!_socialController.IsLogined())
            {
                // Если не залогинен, то открываем окно выбора сетей
                _windowsController.OpenWindow(WindowType.Authorization, 
                    new AuthorizationWindowParams(null, AuthWindowCallReason.AppTask));
                return;
            }
            EventPublisher.Publish(
                new Events.InviteFriendsWindowRequested(reason: InviteFriendsCallReason.FromViralQuest));
        }

        /// <summary>
        /// Reads quest state again instead of trusting what was drawn, and grants only when the
        /// Levels quest is met and the reward is not yet taken. The reward is recorded and reported
        /// before the window closes and the coins are queued. Both branches close the window.
        /// </summary>
        private void GetRewardButtonClick()
        {
            var quest = ViralController.CheckViralQuest();
            if (quest[ViralQuestType.Levels] && !quest[ViralQuestType.AlreadyCompleted])
            {
                _analytics.SendAppTaskGiftEvent();
                UserDataHolder.OnQuestRewardCompleted();
                ViralController.ReportQuestRewardToken();
                _windowsController.CloseWindow(WindowType.Quest);
                _rewardsController.AddRewardToQueue(RewardType.Coins, Constants.VIRAL_QUEST_COINS);
                return;
            }
            _windowsController.CloseWindow(WindowType.Quest);
        }

        #endregion
    }
}
