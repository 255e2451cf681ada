/*
 * Garland field item that joins a GarlandsController group by index when initialized. It stays
 * target-blocked until the controller activates it. State drives the visuals: Active shows the
 * three colored sprites and runs a looping fade, other states hide them, and Activated shows the
 * lit object. Either kind of damage publishes ItemDamaged and, only while the garland is Active,
 * switches it to Activated and hands control back to the controller.
 */
using System.Collections;
using System.Collections.Generic;
using Events.GameEvents;
using Zenject;
using UnityEngine;
using Object = System.Object;

namespace Game
{
	public class Garland : BaseItem
	{
		[Inject] private readonly GarlandsController _controller;
    	
		[SerializeField] private tk2dSprite _red;
		[SerializeField] private tk2dSprite _green;
		[SerializeField] private tk2dSprite _blue;
		[SerializeField] private GameObject _activated;

		private Coroutine animationCoroutine;
    
		private ITargetComponent _targetComponent;
	
		private GarlandData _data;
		private GarlandState _state;
		/// <summary>
		/// Length of one color cycle, in milliseconds.
		/// </summary>
		private float aniTime = 1333;
    
		public Garland()
		{
		}

		public int Index => _data.Index;

		public GarlandState State
		{
			get => _state;
			private set
			{
				_state = value;
				Animation(value == GarlandState.Active);

				_activated.SetActive(value == GarlandState.Activated);
			}
		}

		private void Animation(bool start)
		{
			_red.gameObject.SetActive(start);
			_green.gameObject.SetActive(start);
			_blue.gameObject.SetActive(start);
        
			if (start)
			{
				animationCoroutine = StartCoroutine(Animation());
			}
			else
			{
				if (animationCoroutine != null)
				{
					StopCoroutine(animationCoroutine);
				}
			}
		}
    
		private IEnumerator Animation()
		{
			var third = 1f / 3f;
			var half = third / 2f;
       
			var start = Time.time;
			var now = start;

			while (true)
			{
				// Elapsed milliseconds modulo the period, scaled to [0, 1); each color owns one
				// third of the cycle, in the order red, blue, green.
				now = (int)((Time.time - start) * 1000) % aniTime / aniTime;

				if (now < third)
				{
					// Alpha rises from 0 at the edge of its third to 1 at the middle; at now =
					// 1/12, alpha = 1 - (1/12)/(1/6) = 0.5.
					_red.color = new Color(1, 1, 1, 1 - Mathf.Abs(half - now) / half);
				}

				now -= third;
				if (now < third)
				{
					_blue.color = new Color(1, 1, 1,1 - Mathf.Abs(half - now) / half);
				}
			
				now -= third;
				if (now < third)
				{
					_green.color = new Color(1, 1, 1,1 - Mathf.Abs(half - now) / half);
				}

				yield return new WaitForEndOfFrame();
			}
		}

		public override void Damage()
		{ 
			EventPublisher.Publish<ItemDamaged>(new ItemDamaged(this, false, 0));
			if (State == GarlandState.Active)
			{
				SetActivated();	
			}
		}

		public override void DamageAsNear()
		{
			EventPublisher.Publish<ItemDamaged>(new ItemDamaged(this, false, 0));
			if (State == GarlandState.Active)
			{
				SetActivated();
			}
		}

		public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent,
			ItemInitializationType initializationType)
		{
			base.Initialize(coords, data, parent, initializationType);

			_data = data as GarlandData;
			_controller.AddGarland(this);
			// Stays blocked until SetActive clears it.
			_targetComponent.IsBlocked = true;
		}

		public void SetActive()
		{
			_targetComponent.IsBlocked = false;
			State = GarlandState.Active;
			SoundController.Play(SoundType.g_garland_active);
		}

		public void SetActivated()
		{
			// State is set before the controller is notified, because the controller advances only
			// when every garland of this index already reports Activated.
			State = GarlandState.Activated;
			_controller.Activate(this);
			EventPublisher.Publish<CheckTask>(new CheckTask(this, true));
			SoundController.Play(SoundType.g_garland_activated);
		}
		protected override void InitializeComponents()
		{
			base.InitializeComponents();
        
			_targetComponent = GetComponent<DefaultTargetComponent>();
			_targetComponent.Initialize();
        
			_properties = new Dictionary<ItemProperty, IItemProperty>
			{
				{ItemProperty.Targetable, gameObject.GetInterface<ITargetable>()}
			};
		}
	}
}
