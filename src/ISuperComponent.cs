/// <summary>
/// Component that holds a SuperType, sets it together with a reason, redraws, and plays the
/// super-long explosion animations.
/// </summary>
public interface ISuperComponent
{
    SuperType SuperType { get; }
    void Initialize();
    void RefreshGraphics();
    void SetSuperType(SuperType superType, SuperTypeSetReason setReason);
    void AnimateSuperLongExplosion();
    void AnimateTwoSuperLongCombination(BaseItem secondItem);
}
