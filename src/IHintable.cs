/// <summary>
/// Item property with the same start and stop hint pair as IHintComponent.
/// </summary>
public interface IHintable : IItemProperty
{
    void StartHint(bool forTutor = false);
    void StopHint();
}
