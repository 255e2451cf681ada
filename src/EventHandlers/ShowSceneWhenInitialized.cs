namespace EventHandlers
{
    public class ShowSceneWhenInitialized : IEventHandler<Events.SceneInitialized>
    {
        private readonly IScenesController _scenesController;
        private readonly IAnalyticsController _analyticsController;

        public ShowSceneWhenInitialized(IScenesController scenesController, IAnalyticsController analyticsController)
        {
            _scenesController = scenesController;
            _analyticsController = analyticsController;
        }

        /// <summary>
        /// The new scene is ready: the loader takes the scene's own setting and the scene change is
        /// announced, which the music follows.
        /// </summary>
        public void Handle(Events.SceneInitialized eventMessage)
        {
            _scenesController.UpdateLoader();
            _scenesController.PublishSceneChangedEvent();
            _analyticsController.SendMemoryEvent(MemoryAnalyticsSendReason.SceneLoaded);
        }
    }
}
