using Payment;
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Map
{
    /// <summary>
    /// Map view.
    /// </summary>
    public class MapView : MonoBehaviour
    {
        /// <summary>
        /// The cheats button.
        /// </summary>
        public tk2dUIItem CheatsButton;
        /// <summary>
        /// The cheats source buttons.
        /// </summary>
        public List<CheatsSourceButton> CheatsSourceButtons;

        /// <summary>
        /// The background.
        /// </summary>
        public tk2dSprite Background;
        /// <summary>
        /// The game arrow.
        /// </summary>
        public ArrowController Arrow;
        /// <summary>
        /// The ad button.
        /// </summary>
        public GameObject AdButton;
        /// <summary>
        /// The ad button disabled.
        /// </summary>
        public GameObject AdButtonDisabled;

        /// <summary>
        /// The coming soon group.
        /// </summary>
        public GameObject ComingSoonGroup;
        /// <summary>
        /// The coming soon message.
        /// </summary>
        public TextMeshController ComingSoonMessage;
        /// <summary>
        /// The closed season message.
        /// </summary>
        public TextMeshController ClosedSeasonMessage;
        /// <summary>
        /// The coming soon button.
        /// </summary>
        public TextMeshController ComingSoonButton;

        /// <summary>
        /// The mail messages group.
        /// </summary>
        public GameObject MailMessagesGroup;
        /// <summary>
        /// The mail messages count.
        /// </summary>
        public TextMeshController MailMessagesCount;
        /// <summary>
        /// The async indication.
        /// </summary>
        public BaseAsyncIndication AsyncIndication;
        /// <summary>
        /// The invite button.
        /// </summary>
        public GameObject InviteButton;

        /// <summary>
        /// The mail button group.
        /// </summary>
        public GameObject MailButtonGroup;
        /// <summary>
        /// The mail button disabled group.
        /// </summary>
        public GameObject MailButtonDisabledGroup;

        /// <summary>
        /// The top right buttons.
        /// </summary>
        public TopRightButtonsData TopRightButtons;

        /// <summary>
        /// The gifts bags.
        /// </summary>
        public List<GiftsBagController> GiftsBags;

        /// <summary>
        /// The tree button.
        /// </summary>
        public GameObject TreeButton;
        /// <summary>
        /// The tree quests button.
        /// </summary>
        public GameObject TreeQuestsButton;
        /// <summary>
        /// The tree tutor.
        /// </summary>
        public GameObject TreeTutor;

        /// <summary>
        /// Level controllers.
        /// </summary>
        public List<LevelData> Levels = new List<LevelData>();

        /// <summary>
        /// The level data.
        /// </summary>
        [Serializable]
        public class LevelData
        {
            /// <summary>
            /// The level controller.
            /// </summary>
            public BaseLevelController LevelController;
            /// <summary>
            /// The map offset.
            /// </summary>
            public float MapOffset;
        }

        /// <summary>
        /// Buttons data in top right corner.
        /// </summary>
        [Serializable]
        public class TopRightButtonsData
        {
            /// <summary>
            /// The viral button.
            /// </summary>
            public GameObject ViralButton;
            /// <summary>
            /// The offer wall button.
            /// </summary>
            public GameObject OfferWallButton;
            /// <summary>
            /// The position of the top y.
            /// </summary>
            public float TopY;
            /// <summary>
            /// The position of the bottom y.
            /// </summary>
            public float BottomY;
        }

        /// <summary>
        /// Data for cheat source button.
        /// </summary>
        [Serializable]
        public class CheatsSourceButton
        {
            /// <summary>
            /// The UI item.
            /// </summary>
            public tk2dUIItem UIItem;
            /// <summary>
            /// The source type.
            /// </summary>
            public DataSource Source;
        }

        /// <summary>
        /// Raises the exit button click event.
        /// </summary>
        private void ExitButtonClick()
        {
            // Each button handler only publishes its event; what happens is decided by the
            // subscribed handlers.
            EventPublisher.Publish(new Events.MapEvents.ExitButtonClicked());
        }

        /// <summary>
        /// Raises the settings button click event.
        /// </summary>
        private void SettingsButtonClick()
        {
            EventPublisher.Publish(new Events.MapEvents.SettingsButtonClicked());
        }

        /// <summary>
        /// Raises the quest button click event.
        /// </summary>
        private void QuestButtonClick()
        {
            EventPublisher.Publish(new Events.MapEvents.QuestButtonClicked());
        }

        /// <summary>
        /// Raises the ad button click event.
        /// </summary>
        private void AdButtonClick()
        {
            EventPublisher.Publish(new Events.MapEvents.AdButtonClicked());
        }

        /// <summary>
        /// Raises the postcards button click event.
        /// </summary>
        private void PostcardsButtonClick()
        {
            EventPublisher.Publish(new Events.MapEvents.PostcardsButtonClicked());
        }

        /// <summary>
        /// Raises the mail button click event.
        /// </summary>
        private void MailButtonClick()
        {
            EventPublisher.Publish(new Events.MapEvents.MailButtonCliked());
        }

        /// <summary>
        /// Raises the coming soon button click event.
        /// </summary>
        private void ComingSoonButtonClick()
        {
            EventPublisher.Publish(new Events.MapEvents.ComingSoonButtonClicked());
        }

        /// <summary>
        /// Raises the invite friends button click event.
        /// </summary>
        private void InviteFriendsButtonClick()
        {
            EventPublisher.Publish(new Events.MapEvents.RequestInviteWindow());
        }

        /// <summary>
        /// Raises the offer wall button click event.
        /// </summary>
        private void OfferWallButtonClick()
        {
            EventPublisher.Publish(new Events.MapEvents.RequestOfferWallWindow());
        }

        /// <summary>
        /// Raises the tree button click event.
        /// </summary>
        private void TreeButtonClick()
        {
            // The map scene is passed so the tree scene knows where it was opened from.
            EventPublisher.Publish(new Events.MapEvents.LoadTreeScene(SceneId.Map));
        }

        /// <summary>
        /// Raises the tree quests button click event.
        /// </summary>
        private void TreeQuestsButtonClick()
        {
            // The map scene is passed as the origin of the quests request.
            EventPublisher.Publish(new Events.Tree.TreeOpenQuests(SceneId.Map));
        }

        /// <summary>
        /// Cheatses the change source.
        /// </summary>
        /// <param name="uiItem">User interface item.</param>
        private void CheatsChangeSource(tk2dUIItem uiItem)
        {
        }
    }
}
