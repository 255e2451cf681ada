/*
 * An ice item with a numeric level whose sprite is named "Ice" plus that level. Each direct Damage
 * lowers the level, plays a transition animation over the sprite, and publishes CheckTask and then
 * ItemDamaged. Reaching zero marks the item destroyed after a 0.4 s delay. Nearby damage only
 * reports a non-destroying hit.
 */
using System.Collections;
using UnityEngine;

public class Ice: BaseItem
{
    [SerializeField] private tk2dSpriteAnimator _animator;
    [SerializeField] private tk2dSprite _sprite;

    [SerializeField]
    private IceData _data;

    public int GetLevel()
    {
        return _data.Level;
    }

    public override void Initialize(ItemCoords coords, BaseItemData baseData, Transform parent, ItemInitializationType initializationType)
    {
        base.Initialize(coords, baseData, parent, initializationType);

        _data = baseData as IceData;

        // The animator is only an overlay for transitions, so it starts hidden and only the static
        // sprite is shown.
        _animator.gameObject.SetActive(false);
        _sprite.gameObject.SetActive(true);
        _sprite.SetSprite("Ice" + _data.Level);
    }

    public override void Damage()
    {
        DecreaseLevel();
    }

    public override void DamageAsNear()
    {
        EventPublisher.Publish(new Events.GameEvents.ItemDamaged(this, false));
    }

    public int Level()
    {
        return _data.Level;
    }

    /// <summary>
    /// Updates the static sprite at once to the new level, or hides it at level 0. After 0.4 s, the
    /// same delay given in the destroy event, it hides the animation overlay again.
    /// </summary>
    private IEnumerator WaitForAnimationFinishedAndEnableSprite()
    {
        if (_data.Level > 0)
        {
            _sprite.SetSprite("Ice" + _data.Level);
        }
        else
        {
            _sprite.gameObject.SetActive(false);
        }

        yield return new WaitForSeconds(0.4f);

        _animator.gameObject.SetActive(false);
    }

    private void DecreaseLevel()
    {
        // The level drops before the switch, so level 1 becomes 0, plays "Ice0toDestroy" and leads
        // to the destroyed event below.
        _data.Level--;

        _animator.gameObject.SetActive(true);

        var animationName = string.Empty;

        switch (_data.Level)
        {
            case 2:
                animationName = "Ice2to1";
                break;
            case 1:
                animationName = "Ice1to0";
                break;
            case 0:
                animationName = "Ice0toDestroy";
                break;
        }

        _animator.Play(animationName);

        StartCoroutine(WaitForAnimationFinishedAndEnableSprite());

        PlayDamageSound();

        EventPublisher.Publish(new Events.GameEvents.CheckTask(this));

        if (_data.Level > 0)
            EventPublisher.Publish(new Events.GameEvents.ItemDamaged(this, false));
        else
            EventPublisher.Publish(new Events.GameEvents.ItemDamaged(this, true, 0.4f));
    }

    private void PlayDamageSound()
    {
        switch (_data.Level)
        {
            case 2:
                SoundController.Play(SoundType.g_ice_damage);
                break;
            case 1:
                SoundController.Play(SoundType.g_ice_damage);
                break;
            case 0:
                SoundController.Play(SoundType.g_ice_damage);
                break;
        }
    }
}
