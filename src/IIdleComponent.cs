public interface IIdleComponent
{
    void Initialize();
    void PlayIdleAnimation();
    /// <summary>
    /// Returns the clip length in seconds.
    /// </summary>
    float PlayAnimation(string aniName);
}
