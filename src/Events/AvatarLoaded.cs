namespace Events
{
    /// <summary>
    /// Carries a loaded avatar; its texture is null when loading failed.
    /// </summary>
    public class AvatarLoaded
    {
        public LoadedAvatarData LoadedAvatarData { get; private set; }

        public AvatarLoaded(LoadedAvatarData loadedAvatarData)
        {
            LoadedAvatarData = loadedAvatarData;
        }
    }
}
