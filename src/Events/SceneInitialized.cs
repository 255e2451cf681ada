namespace Events
{
    /// <summary>
    /// Published once a scene has finished setting up.
    /// </summary>
    public class SceneInitialized
    {
    }
}
