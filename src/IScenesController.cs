/// <summary>
/// Loads or restarts scenes with optional parameters, reports the current scene, updates the loader
/// and publishes scene changes.
/// </summary>
public interface IScenesController
{
    SceneId CurrentScene { get; }
    void LoadScene(SceneId scene, BaseSceneParams @params = null);
    void RestartScene(BaseSceneParams @params);
    void UpdateLoader();
    void PublishSceneChangedEvent();
}
