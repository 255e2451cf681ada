/*
 * Runs the menu scene's setup and teardown. Initialize registers the three menu button handlers,
 * clears the last played season and level, and then announces that the scene is ready. Dispose
 * removes the same handlers. Click events that MenuView publishes can reach OpenSettingsWindow,
 * HandlePlayButtonClick and QuitApplication only between these two calls.
 */
using Payment;
using InApps;
using structures.Messaging;
using System;
using Zenject;

namespace Menu
{
    /// <summary>
    /// Menu controller.
    /// </summary>
    public class MenuController : IMenuController, IInitializable, IDisposable, ITickable
    {
        /// <summary>
        /// The view.
        /// </summary>
        private readonly MenuView _view;
        /// <summary>
        /// The network async processor.
        /// </summary>
        private readonly AsyncProcessor _asyncProcessor;
        /// <summary>
        /// The social network controller.
        /// </summary>
        private readonly ISocialController _socialController;
        /// <summary>
        /// The cross promo controller.
        /// </summary>
        private readonly CrossPromoController _crossPromoController;

        public MenuController(
            MenuView view,
            AsyncProcessor asyncProcessor,
            ISocialController socialController,
            CrossPromoController crossPromoController)
        {
            _view = view;
            _asyncProcessor = asyncProcessor;
            _socialController = socialController;
            _crossPromoController = crossPromoController;
        }

        /// <summary>
        /// Initialize this instance
        /// </summary>
        public void Initialize()
        {
            // The handlers are added before SceneInitialized is published, so they are already
            // registered when that event goes out.
            EventSubscriptions.Add<EventHandlers.MenuEventHandlers.OpenSettingsWindow>();
            EventSubscriptions.Add<EventHandlers.MenuEventHandlers.HandlePlayButtonClick>();
            EventSubscriptions.Add<EventHandlers.MenuEventHandlers.QuitApplication>();
            // Both values are set to -1 each time the menu initializes, so no earlier season or
            // level carries over as the last one played.
            UserDataHolder.LastPlayedSeason = -1;
            UserDataHolder.LastPlayedLevel = -1;
            EventPublisher.Publish(new Events.SceneInitialized());
        }

        /// <summary>
        /// Dispose this instance
        /// </summary>
        public void Dispose()
        {
            // This list must match the Add calls in Initialize, so that every handler registered
            // for the menu is removed along with it.
            EventSubscriptions.Remove<EventHandlers.MenuEventHandlers.OpenSettingsWindow>();
            EventSubscriptions.Remove<EventHandlers.MenuEventHandlers.HandlePlayButtonClick>();
            EventSubscriptions.Remove<EventHandlers.MenuEventHandlers.QuitApplication>();
        }

        /// <summary>
        /// Tick this instance.
        /// </summary>
        public void Tick()
        {
        }
    }
}
