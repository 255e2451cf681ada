using UnityEngine;
using Zenject;

namespace Menu
{
    /// <summary>
    /// Menu view.
    /// </summary>
    public class MenuView : MonoBehaviour
    {
        /// <summary>
        /// The Facebook statistics controller.
        /// </summary>
        [Inject]
        private IFBStatController _fbStatController;

        /// <summary>
        /// The play button.
        /// </summary>
        public tk2dUIItem PlayButton;

        /// <summary>
        /// Raises the settings button click event.
        /// </summary>
        private void SettingsButtonClick()
        {
            EventPublisher.Publish(new Events.MenuEvents.SettingsButtonClicked());
        }

        /// <summary>
        /// Raises the play button click event.
        /// </summary>
        private void PlayButtonClick()
        {
            // A failed statistics call is only logged so it never stops the game from starting.
            try
            {
                _fbStatController.LogCompletedRegistrationEvent(UserDataHolder.GetLastSocialType());
            }
            catch (System.Exception exception)
            {
                Debug.LogError(exception);
            }

            EventPublisher.Publish(new Events.MenuEvents.PlayButtonClicked());
        }

        /// <summary>
        /// Raises the quit button click event.
        /// </summary>
        private void QuitButtonClick()
        {
            EventPublisher.Publish(new Events.MenuEvents.QuitButtonClicked());
        }
    }
}
