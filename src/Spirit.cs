/*
 * Runs a colored board item that carries a limited count of moves. Both initialize paths call
 * Init, which reads SpiritData and applies its color; SetColor refreshes the moves counter and
 * swaps the Spine skeleton to the one matching the color. Move(coords, callback) spends a move,
 * slides the item for 0.3 s, updates the counter and then invokes the callback. Collect publishes
 * task-check and release events and then calls its callback right away. Color queries and MoveInfo
 * moves are handed to components fetched in InitializeComponents, so those components must exist
 * before color or movement is used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Events.GameEvents;
using UnityEngine;

public class Spirit : BaseItem, IColorable, IMixerable, IMovable, IItemProperty
{
    /// <summary>
    /// Pairs one item color with the skeleton asset StartAnimation loads for that color.
    /// </summary>
    [Serializable]
    private class AnimationData
    {
        public ItemColor Color;
        public Spine.Unity.SkeletonDataAsset SpineData;
    }

    [SerializeField]
    private Spine.Unity.SkeletonAnimation _animator;
    [SerializeField]
    private TextMeshController _counter;
    [SerializeField]
    private List<AnimationData> _animationsData = new List<AnimationData>();

    private IColorComponent _colorComponent;
    private IMoveComponent _moveComponent;
    [SerializeField]
    private SpiritData _data;
    private Action _callback;

    public int Moves { get { return _data.Moves; } }

    public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent,
        ItemInitializationType initializationType)
    {
        base.Initialize(coords, data, parent, initializationType);
        Init(data);
    }

    public override void InitializeWithPosition(ItemCoords coords, BaseItemData data, Transform parent,
        Vector3 position)
    {
        base.InitializeWithPosition(coords, data, parent, position);
        Init(data);
    }

    #region IDamageable
    public override void Damage()
    {
        EventPublisher.Publish(new ItemDamaged(this, false, 0f));
    }

    public override void DamageAsNear()
    {
        EventPublisher.Publish(new ItemDamaged(this, false, 0f));
    }
    #endregion

    public void Move(ItemCoords coords, Action<Spirit, ItemCoords> callback)
    {
        // The move is spent before the slide starts, and nothing here checks for a lower bound;
        // the counter only shows the new value after the tween wait.
        _data.Moves--;

        SoundController.Play(SoundType.g_spirit_move);

        StartCoroutine(MoveCoroutine(coords, callback));
    }

    public void Collect(Action callback)
    {
        SoundController.Play(SoundType.g_spirit_evanesce);

        // Events are published before the callback runs, so their handlers see the item before the
        // caller goes on.
        EventPublisher.Publish(new CheckTask(this, true));
        EventPublisher.Publish(new ReleaseItem(this, 0f));

        callback();
    }

	#region IMovable
    public void Move(MoveInfo moveInfo)
    {
        _moveComponent.Move(moveInfo);
    }
	#endregion

	#region IColorable
    public bool CanMakeCombination
    {
        get { return _colorComponent.CanMakeCombination; }
    }

    public bool InvolvedInCombination
    {
        get
        {
            return _colorComponent.InvolvedInCombination;
        }
    }

    public ItemColor Color
    {
        get { return _colorComponent.Color; }
    }

    public void SetColor(ItemColor color)
    {
        _colorComponent.SetColor(color);

        // The counter is refreshed before the animation restarts, so after Init both show the
        // SpiritData values.
        RefreshGraphics();
        StartAnimation();
    }

	#region IMovable
    /// <summary>
    /// An explicit implementation: calls made through an IMovable reference run this method rather
    /// than the public Move(MoveInfo); both forward to the move component.
    /// </summary>
    void IMovable.Move(MoveInfo moveInfo)
    {
        _moveComponent.Move(moveInfo);
    }
	#endregion
    #endregion

    private void Init(BaseItemData data)
    {
        // Requires data to be a SpiritData; any other type gives null here and SetColor's read of
        // _data.Color throws.
        _data = data as SpiritData;
        SetColor(_data.Color);
    }

    private void StartAnimation()
    {
        // Needs an _animationsData entry for every color that can be set; with no match,
        // FirstOrDefault returns null and reading SpineData throws.
        _animator.skeletonDataAsset = _animationsData.FirstOrDefault(data => data.Color == Color).SpineData;
        // Reinitializing is needed so the new skeleton asset takes effect before the animation is
        // set on track 0.
        _animator.Initialize(true);

        _animator.state.SetAnimation(0, "animation", true);
    }

    private IEnumerator MoveCoroutine(ItemCoords coords, Action<Spirit, ItemCoords> callback)
    {
        var newpos = _positionHelper.GetLocalPosition(coords,ItemType.Spirit);
        _transform.DOLocalMove(newpos, 0.3f).SetEase(Ease.Linear);
        // Waits the same fixed 0.3 s as the tween instead of waiting for the tween to finish, so
        // the callback fires once the slide has ended.
        yield return new WaitForSeconds(0.3f);

        RefreshGraphics();

        callback(this, coords);
    }

    private void RefreshGraphics()
    {
        _counter.SetText(_data.Moves);
    }

    protected override void InitializeComponents()
    {
        base.InitializeComponents();
        _colorComponent = GetComponent<DefaultColorComponent>();
        _moveComponent = GetComponent<DefaultMoveComponent>();
        _moveComponent.Initialize();

        // The property map is built from this object's own interfaces, so each entry refers to
        // this Spirit itself.
        _properties = new Dictionary<ItemProperty, IItemProperty>
        {
            {ItemProperty.Colorable, gameObject.GetInterface<IColorable>()},
            {ItemProperty.Mixerable, gameObject.GetInterface<IMixerable>()},
            {ItemProperty.Movable, gameObject.GetInterface<IMovable>()}
        };
    }
}
