/*
 * Manages an item's super state and its visuals. Setting a type outside initialization plays a
 * sound and the change animation, and may publish a task check, before redrawing. RefreshGraphics
 * shows the plain graphics for Simple; otherwise it shows the effect object, sprite or animator
 * set up for the current type in _animationsData. The explosion methods play clips on the super
 * animator, and the combination moves it halfway to its partner first. Initialize must run before
 * the other calls because it caches the item and color component.
 */
using System.Collections.Generic;
using DG.Tweening;
using Events.GameEvents;
using UnityEngine;

public class DefaultSuperComponent : MonoBehaviour, ISuperComponent
{
    public SuperType SuperType { get { return _superType; } }

    private IColorComponent _colorComponent;
    private BaseItem _item;
    
    [SerializeField] private SuperType _superType;
    [SerializeField] private GameObject _itemGraphics;
    [SerializeField] private tk2dSpriteAnimator _changeSuperAnimator;
    [SerializeField] private tk2dSprite _superSprite;
    [SerializeField] private tk2dSpriteAnimator _superAnimator;
    [SerializeField] private List<AnimationData> _animationsData = new List<AnimationData>();
    
    public void SetSuperType(SuperType superType, SuperTypeSetReason setReason)
    {
        switch (setReason)
        {
            // Initialization sets the type silently: no sound, animation or task event.
            case SuperTypeSetReason.Initialize:
                break;
            default:
                if (superType == SuperType.SuperLong)
                {
                    SoundController.Play(SoundType.g_bomb_slong_spawn);
                }
                else
                {
                    SoundController.Play(SoundType.g_bomb_spawn);
                }
                PlayChangingSuperTypeAnimation();
                // Compares against the old type, so it must stay before the assignment below. The
                // check fires only when leaving Simple; a change between two super types publishes
                // nothing.
                if (_superType == SuperType.Simple && superType != SuperType.Simple)
                {
                    EventPublisher.Publish(new CheckTask(_item));
                }
                break;
        }
        _superType = superType;
        RefreshGraphics();
    }

    public void Initialize()
    {
        _item = GetComponent<BaseItem>();
        _colorComponent = gameObject.GetInterface<IColorComponent>();
        // Assignment replaces any earlier completion handler on that animator.
        _changeSuperAnimator.AnimationCompleted = OnChangingSuperTypeAnimationComplete;
    }

    public void RefreshGraphics()
    {
        var isSimpleType = SuperType == SuperType.Simple;
        _itemGraphics.gameObject.SetActive(isSimpleType);
        
        if (isSimpleType)
        {
            _superAnimator.gameObject.SetActive(false);
            
            // When simple, non-tile items hide the super sprite, while tiles show it as Tile_
            // followed by their color.
            if (_item.ItemType != ItemType.Tile)
            {
                _superSprite.gameObject.SetActive(false);
            }
            else
            {
                _superSprite.SetSprite(ItemType.Tile.ToString() + "_" + _colorComponent.Color);
            }
            
            foreach (var data in _animationsData)
            {
                if (data.EffectObject != null)
                {
                    data.EffectObject.SetActive(false);
                }
            }
        }
        else
        {
            // _animationsData needs an entry for each non-simple type in use, since animationData
            // is read below without a null check. If entries repeat a type, the last one wins, but
            // every matching effect object is switched on.
            AnimationData animationData = null;
            foreach (var data in _animationsData)
            {
                if (data.SuperType == SuperType)
                {
                    animationData = data;
                    if (data.EffectObject != null)
                    {
                        data.EffectObject.SetActive(true);
                    }
                }
                else
                {
                    if (data.EffectObject != null)
                    {
                        data.EffectObject.SetActive(false);
                    }
                }
            }

            var isAnimator = animationData.IsAnimator;
            _superSprite.gameObject.SetActive(!isAnimator);
            _superAnimator.gameObject.SetActive(isAnimator);
            
            // SuperLong plays a clip named after the type whatever IsAnimator says; other types
            // use a color-specific clip or sprite.
            if (_superType == SuperType.SuperLong)
            {
		        _superAnimator.Play(_superType.ToString());
            }
            else
            {
                if (isAnimator)
                {
                    _superAnimator.Play(_superType + "_" + _colorComponent.Color);
                }
                else
                {
                    _superSprite.SetSprite(ItemType.Tile.ToString() + "_" + _colorComponent.Color);
                }
            }
        }
    }

    public void AnimateLongExplosion()
    {
        _superAnimator.Play("Long_explode");
    }

    public void AnimateCrossExplosion()
    {
        // A cross explosion takes the same path: the Cross_explode clip plus a half-second spin.
        AnimateSuperLongExplosion();
    }

    public void AnimateSuperLongExplosion()
    {
        _superAnimator.Play("Cross_explode");
        _superAnimator.transform.DORotate(new Vector3(0f, 0f, 360f), 0.5f, RotateMode.FastBeyond360)
            .SetEase(Ease.InOutCubic).OnComplete(OnSuperLongRotateFinished);
    }

    public void AnimateTwoSuperLongCombination(BaseItem secondItem)
    {
        // Midpoint between this animator and the other item: from (0,0,0) to (2,0,0) gives
        // (1,0,0). The explosion starts after the 0.4 second move.
        var superLongPosition =
            _superAnimator.transform.position +
            (secondItem.transform.position - _superAnimator.transform.position) / 2;
        _superAnimator.transform.DOMove(superLongPosition, 0.4f).SetEase(Ease.InOutCirc).OnComplete(AnimateSuperLongExplosion);
    }

    private void OnSuperLongRotateFinished()
    {
        // Undoes the spin and any combination move, returning the animator to its local origin at
        // z -3.
        _superAnimator.transform.localRotation = Quaternion.identity;
        _superAnimator.transform.localScale = Vector3.one;
        _superAnimator.transform.localPosition = new Vector3(0f, 0f, -3f);
    }

    private void PlayChangingSuperTypeAnimation()
    {
        _changeSuperAnimator.gameObject.SetActive(true);
        _changeSuperAnimator.Play("Change_super");
    }

    private void OnChangingSuperTypeAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        // Hides the change effect when its clip ends; PlayChangingSuperTypeAnimation shows it
        // again each time.
        _changeSuperAnimator.gameObject.SetActive(false);
    }

	/// <summary>
	/// Inspector entry that links a super type to its effect object and says whether it is drawn by
	/// the animator or the static sprite.
	/// </summary>
	[System.Serializable]
    public class AnimationData
    {
        public SuperType SuperType;
        public GameObject EffectObject;
        public bool IsAnimator;
    }
}
