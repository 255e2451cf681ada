/*
 * A snow item destroyed by any damage, direct or nearby. It plays an appear animation and, unless
 * placed at level start, a spawn sound. Destruction plays the destroy animation and sound, then
 * publishes CheckTask and a destroyed ItemDamaged with a 0.35 s delay.
 */
using System.Collections.Generic;

public class Snow: BaseItem, ITargetable
{
    [UnityEngine.SerializeField] private tk2dSpriteAnimator _animator;

    private ITargetComponent _targetComponent;

    public override void Damage()
    {
        Destroy();
    }

    public override void DamageAsNear()
    {
        Destroy();
    }

    public override void Initialize(ItemCoords coords, BaseItemData data, UnityEngine.Transform parent, ItemInitializationType initializationType)
    {
        base.Initialize(coords, data, parent, initializationType);

        // Clip names are the item type and a SnowAnimation name joined by an underscore.
        _animator.Play(ItemType + "_" + SnowAnimation.appear);

        // Snow placed at level start spawns silently, and snow added later plays the sound.
        if (initializationType != ItemInitializationType.AtStart)
            SoundController.Play(SoundType.g_snow_spawn);
    }

    protected override void InitializeComponents()
    {
        base.InitializeComponents();

        _targetComponent = GetComponent<DefaultTargetComponent>();
        _targetComponent.Initialize();

        _properties = new Dictionary<ItemProperty, IItemProperty>()
        {
            { ItemProperty.Targetable, gameObject.GetInterface<ITargetable>() }
        };
    }

    private void Destroy()
    {
        _animator.Play(ItemType + "_" + SnowAnimation.destroy);

        SoundController.Play(SoundType.g_snow_damage);

        EventPublisher.Publish(new Events.GameEvents.CheckTask(this));
        // The delay gives the destroy animation time before removal.
        EventPublisher.Publish(new Events.GameEvents.ItemDamaged(this, true, 0.35f));
    }


    /// <summary>
    /// Names are lowercase so they match the clip names built from them.
    /// </summary>
    public enum SnowAnimation
    {
        appear,
        destroy
    }
}
