/// <summary>
/// Item property carrying the super-type members of ISuperComponent, without Initialize and
/// RefreshGraphics.
/// </summary>
public interface ISuperable : IItemProperty
{
    SuperType SuperType { get; }
    void SetSuperType(SuperType superType, SuperTypeSetReason setReason);
    void AnimateSuperLongExplosion();
    void AnimateTwoSuperLongCombination(BaseItem secondItem);
}
