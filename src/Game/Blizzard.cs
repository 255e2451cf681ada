/*
 * Segment of a linked blizzard chain: the head, which has no Prev, shows a head sprite, and the
 * other parts show a tail sprite rotated toward their Prev. Hits are forwarded to the shared
 * BlizzardController, which decides which segment is removed. Destroy swaps the sprite for the
 * animator and publishes a release event timed to the clip length. Move only tweens the visual and
 * leaves Coords unchanged.
 */
using System.Collections.Generic;
using DG.Tweening;
using GameEvents = Events.GameEvents;
using UnityEngine;

namespace Game
{
	public class Blizzard : BaseItem
	{
		[SerializeField] tk2dSprite				_sprite;
		[SerializeField] tk2dSpriteAnimator		_animator;

		ITargetComponent	_targetComponent;

		BlizzardController _blizzardController;
		BlizzardData _data;
		public BlizzardData Data { get { return _data; } }

		public bool IsHead 
		{
			get
			{
				return _data.Prev == null;
			}
		}

		public BlizzardController BlizzardController { get { return _blizzardController; } set { _blizzardController = value; } }
		
		public override void Damage()
		{
		    EventPublisher.Publish(new GameEvents.ItemDamaged(this, false, 0));
			// Publishes a non-final ItemDamaged; the controller applies at most one segment loss
			// per iteration however many hits arrive.
			_blizzardController.DamageBlizzard();
		}
		
		public override void DamageAsNear()
		{
		    EventPublisher.Publish(new GameEvents.ItemDamaged(this, false, 0));
			_blizzardController.DamageBlizzard();
		}

		public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent, ItemInitializationType initializationType)
		{
			base.Initialize(coords, data, parent, initializationType);
			
			_data = data as BlizzardData;

			// Reset first because TurnAway leaves the rotation unchanged when the coordinates
			// match.
			_transform.localRotation = Quaternion.identity;

			_sprite.gameObject.SetActive(true);
			_animator.gameObject.SetActive(false);

			if (IsHead)
				_sprite.SetSprite(ItemType + "_" + BlizzardCellType.Head);
			else
			{
				_sprite.SetSprite(ItemType + "_" + BlizzardCellType.Tail);
				TurnAway(_data.Prev.Coords);
			}
			
			// Runtime parts start the destruction animator at zero scale and grow it to 1 over
			// 0.45 s.
			if (initializationType == ItemInitializationType.AtRuntime)
			{
				_animator.transform.localScale = new Vector3(0, 0, 1);
				_animator.transform.DOScale(1, 0.45f).SetEase(Ease.OutBack);
			}
		}

		public void Destroy()
		{
			_sprite.gameObject.SetActive(false);
			_animator.gameObject.SetActive(true);

			_animator.Play();
            EventPublisher.Publish(new GameEvents.ReleaseItem(this, _animator.CurrentClip.frames.Length / _animator.CurrentClip.fps));
        }
        
		public void Move(ItemCoords targetCoords)
		{
            SoundController.Play(SoundType.g_blizzard_move);
			
			var pos = _positionHelper.GetLocalPosition(targetCoords, this.ItemType);

			_transform.DOLocalMove(pos, 0.5f).SetEase(Ease.OutSine);
		}
		
		public void TurnAway(ItemCoords targetCoords)
		{
			if (targetCoords.J > Coords.J)
				_transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -90));
			else if (targetCoords.I > Coords.I)
                _transform.localRotation = Quaternion.identity;
			else if (targetCoords.J < Coords.J)
				_transform.localRotation = Quaternion.Euler(new Vector3(0 , 0, 90));
			else if (targetCoords.I < Coords.I)
				_transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
		}

		protected override void InitializeComponents ()
		{
			base.InitializeComponents();

			_targetComponent = GetComponent<DefaultTargetComponent>();
			_targetComponent.Initialize();

            _properties = new Dictionary<ItemProperty, IItemProperty>();
            _properties.Add(ItemProperty.Targetable, gameObject.GetInterface<ITargetable>());
        }
	}
}
