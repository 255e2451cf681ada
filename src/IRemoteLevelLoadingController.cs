/// <summary>
/// Runs a remote level check and holds the ILevelLoadingController it works with, which can be set.
/// </summary>
public interface IRemoteLevelLoadingController
{
    ILevelLoadingController LevelLoadingController { get; set; }
    void CheckLevels();
}
