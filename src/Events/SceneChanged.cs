namespace Events
{
    /// <summary>
    /// Carries the scene that was left and the scene that is now current.
    /// </summary>
    public class SceneChanged
    {
        public SceneId LastScene { get; private set; }
        public SceneId CurrentScene { get; private set; }

        public SceneChanged(SceneId lastScene, SceneId currentScene)
        {
            LastScene = lastScene;
            CurrentScene = currentScene;
        }
    }
}
