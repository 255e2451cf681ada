/*
 * A lock that loses one level per direct hit. Each level has its own animator, and Initialize
 * shows those with an index below the current level. A hit plays the animator at the new level
 * index, waits for its clip, hides it, and then publishes ItemDamaged, marked destroyed once the
 * level reaches zero or below.
 */
using System.Collections;
using System.Collections.Generic;
using Events.GameEvents;
using Zenject;

public class Lock : BaseItem, ITargetable
{
    private ITargetComponent _targetComponent;

    [UnityEngine.SerializeField]
    private List<tk2dSpriteAnimator> _animators;

    [UnityEngine.SerializeField]
    private LockData _data;

    public override void Damage()
    {
        // The level is decremented before use, so a lock at level 2 plays _animators[1], the
        // highest shown one, and ends at level 1.
        int lvl = --_data.Level;

        StartCoroutine(DamageCoroutine(lvl, () =>
        {
            // The event waits until the coroutine callback, so it follows the animation and not
            // the hit itself.
            EventPublisher.Publish(new ItemDamaged(this, lvl <= 0));
        }));
    }

    private IEnumerator DamageCoroutine(int lvl, System.Action callback)
    {
        SoundController.Play(SoundType.g_lock_damage);

        var animator = _animators[lvl];

        animator.Play();

        // Waits for the clip's frame count divided by its frames per second.
        yield return new UnityEngine.WaitForSeconds(animator.CurrentClip.frames.Length / animator.ClipFps);

        animator.gameObject.SetActive(false);

        callback();
    }

    public override void DamageAsNear()
    {
        EventPublisher.Publish(new ItemDamaged(this, false));
    }

    public override void Initialize(ItemCoords coords, BaseItemData data, UnityEngine.Transform parent, ItemInitializationType initializationType)
    {
        base.Initialize(coords, data, parent, initializationType);

        _data = data as LockData;

        for (int i = 0; i < _animators.Count; i++)
        {
            // Level 2 shows animators 0 and 1 and hides any others.
            _animators[i].gameObject.SetActive(_data.Level > i);
        }
    }

    protected override void InitializeComponents()
    {
        base.InitializeComponents();

        _targetComponent = GetComponent<DefaultTargetComponent>();
        _targetComponent.Initialize();

        // The property map makes the lock findable as Targetable.
        _properties = new Dictionary<ItemProperty, IItemProperty>()
        {
            { ItemProperty.Targetable, gameObject.GetInterface<ITargetable>() }
        };
    }
}
