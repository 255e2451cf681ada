namespace EventHandlers.MenuEventHandlers
{
    /// <summary>
    /// Opens the settings window.
    /// </summary>
    public class OpenSettingsWindow : IEventHandler<Events.MenuEvents.SettingsButtonClicked>
    {
        /// <summary>
        /// The windows controller.
        /// </summary>
        private readonly IWindowsController _windowsController;

        public OpenSettingsWindow(IWindowsController windowsController)
        {
            _windowsController = windowsController;
        }

        /// <summary>
        /// Handle the specified event message.
        /// </summary>
        /// <param name="eventMessage">Event message.</param>
        public void Handle(Events.MenuEvents.SettingsButtonClicked eventMessage)
        {
            _windowsController.OpenWindow(WindowType.Settings, null);
        }
    }

    /// <summary>
    /// Handles the play button click.
    /// </summary>
    public class HandlePlayButtonClick : IEventHandler<Events.MenuEvents.PlayButtonClicked>
    {
        /// <summary>
        /// The scenes controller.
        /// </summary>
        private readonly IScenesController _scenesController;
        /// <summary>
        /// The windows controller.
        /// </summary>
        private readonly IWindowsController _windowsController;
        /// <summary>
        /// The social network controller.
        /// </summary>
        private readonly ISocialController _socialController;

        public HandlePlayButtonClick(
            IScenesController scenesController,
            IWindowsController windowsController,
            ISocialController socialController)
        {
            _scenesController = scenesController;
            _windowsController = windowsController;
            _socialController = socialController;
        }

        /// <summary>
        /// Handle the specified event message.
        /// </summary>
        /// <param name="eventMessage">Event message.</param>
        public void Handle(Events.MenuEvents.PlayButtonClicked eventMessage)
        {
            // Calls the auth-closed step directly as if the user were logged in.
            OnAuthWindowClosed(true);
        }

        /// <summary>
        /// Raises the auth window closed event.
        /// </summary>
        /// <param name="loged">If set to <c>true</c> the user is logged in.</param>
        private void OnAuthWindowClosed(bool loged)
        {
            // Players who finished the first level go to the map; others start the first level
            // straight away.
            if (UserDataHolder.IsFirstLevelCompleted())
            {
                _scenesController.LoadScene(SceneId.Map, new MapParams(MapEntryMode.None));
                return;
            }

            // Both season and level are zero, that is the first level, started as if from the map.
            _scenesController.LoadScene(SceneId.Game, new GameParams(0, 0, LevelType.Normal, LevelStartCallType.FromMap));
        }
    }

    /// <summary>
    /// Opens the exit game window.
    /// </summary>
    public class QuitApplication : IEventHandler<Events.MenuEvents.QuitButtonClicked>
    {
        /// <summary>
        /// The windows controller.
        /// </summary>
        private readonly IWindowsController _windowsController;

        public QuitApplication(IWindowsController windowsController)
        {
            _windowsController = windowsController;
        }

        /// <summary>
        /// Handle the specified event message.
        /// </summary>
        /// <param name="eventMessage">Event message.</param>
        public void Handle(Events.MenuEvents.QuitButtonClicked eventMessage)
        {
            _windowsController.OpenWindow(WindowType.ExitGame, null);
        }
    }
}
