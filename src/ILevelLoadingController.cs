public interface ILevelLoadingController
{
    /// <summary>
    /// Set by RemoteLevelLoadingController once the remote level pack has arrived, or when no
    /// refresh is due and the cached pack stands.
    /// </summary>
    bool isRemoteDataReceived { get; set; }
    LevelFieldData GetLevelFieldData(int seasonIndex, int levelIndex, LevelType type);
    TaskData GetTaskForLevel(int seasonIndex, int levelIndex, LevelType type);
    void CheckLevels();
}
