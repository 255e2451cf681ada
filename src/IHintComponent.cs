/// <summary>
/// Starts a hint, optionally for the tutorial (forTutor defaults to false), and stops it.
/// </summary>
public interface IHintComponent
{
    void StartHint(bool forTutor = false);
    void StopHint();
}
