/*
 * Plays the opening sequence for a tree gift and hands its contents to the rewards controller.
 * OpenGift runs only when no take animation is active and the data controller says the gift is not
 * yet taken. It starts the animator and a coroutine, and shows each hidden bonus slot with its
 * count. The coroutine fires particles after 0.5 s, then after 2 more seconds stops the animator
 * and calls CalculatePoints. ReportAnimationEnded queues the rewards, clears the mode flag and
 * marks the gift opened and taken.
 */
using System;
using System.Linq;
using DG.Tweening;
using Tree;
using UnityEngine;
using Zenject;

namespace Tree
{
	[ExecuteInEditMode]
	public class TreeGiftAnimator : MonoBehaviour
	{
		[Inject] private TreeData.ITree17DataController _dataController;
		[Inject] private IRewardsController _rewardsController;
		
		/// <summary>
		/// Set by StartTakeGiftAnimation and cleared only in ReportAnimationEnded; while true,
		/// OpenGift still stores the reward but starts nothing new.
		/// </summary>
		private bool _isTakeAnimationMode;
		
		[SerializeField] private ParticleSystem[] _refreshGiftParticleSystem;
		[SerializeField] private Animator _takeGiftAnimation;
		[SerializeField] private GiftBonus[] _hiddenGifts;

		[SerializeField] private TreeGift _mainScript;
		private GiftReward _reward;
		
		private const string ANIMATION_ENABLED = "Enabled";

		public void OpenGift(GiftReward reward) 
		{
			// Runs on every call, even when the gift is already taken.
			TransformExtensions.SetZ(_mainScript._rootTF, -100f);
			_reward = reward;
			if (!_isTakeAnimationMode && !_dataController.IsGiftTaken())
			{
				StartTakeGiftAnimation(_reward);
				
				// The entry typed BonusType.Count holds the coin display; if no entry has that
				// type, FirstOrDefault gives null and the next line throws.
				GiftBonus giftCoin = _hiddenGifts.FirstOrDefault(g => g.Type == BonusType.Count);
				bool isCoinVisibility = _reward.Coins > 0;
				giftCoin.Obj.SetActive(isCoinVisibility);
				giftCoin.TMC.SetText(_reward.Coins);

				// Walks the enum values from Single up to, but not including, Count; the coin slot
				// is handled above.
				for (BonusType bonus = BonusType.Single; bonus < BonusType.Count; bonus++)
				{
					GiftBonus gift = _hiddenGifts.FirstOrDefault(g => g.Type == bonus);
					int count = _reward.AllBonuses;
					switch (bonus)
					{
						case BonusType.Single: count += _reward.Single; break;
						case BonusType.Line: count += _reward.Line; break;
						case BonusType.Mixer: count += _reward.Mixer; break;
					}
					
					bool visibility = count > 0;
					
					gift.Obj.SetActive(visibility);
					foreach (Renderer r in gift.Renderers)
					{
						r.enabled = visibility;
					}
					
					gift.TMC.SetText(count);
				}
			}
		}

		private void StartTakeGiftAnimation(GiftReward reward)
		{
			if (!_isTakeAnimationMode)
			{
				_isTakeAnimationMode = true;
				_takeGiftAnimation.SetBool(ANIMATION_ENABLED,true);
				StartCoroutine(WaitExplode());
			}
		}

		private System.Collections.IEnumerator WaitExplode()
		{
			// The first wait lines the fireworks up with the animation; the second lets the effect
			// play before the animator is stopped.
			yield return new WaitForSeconds(0.5f);
			EmmitFirework();
			yield return new WaitForSeconds(2.0f);
			_takeGiftAnimation.enabled = false;
			_mainScript.CalculatePoints();
		}

		public void EmmitFirework()
		{
			_refreshGiftParticleSystem[0].Emit(300);
			_refreshGiftParticleSystem[1].Emit(1);
		}

		//вызывается в конце анимации получения подарка
		public void ReportAnimationEnded() 
		{
			// Coins are queued even when the amount is zero.
			_rewardsController.AddRewardToQueue(RewardType.Coins, _reward.Coins);
			// When AllBonuses is positive, only that reward is queued and the per-type amounts are
			// not.
			if (_reward.AllBonuses > 0) 
			{
				_rewardsController.AddRewardToQueue(RewardType.BonusesAll, _reward.AllBonuses);
			} else 
			{
				if (_reward.Mixer > 0) 
				{
					_rewardsController.AddRewardToQueue(RewardType.BonusWind, _reward.Mixer);
				}
				if (_reward.Line > 0) 
				{
					_rewardsController.AddRewardToQueue(RewardType.BonusLightning, _reward.Line);
				}
				if (_reward.Single > 0) 
				{
					_rewardsController.AddRewardToQueue(RewardType.BonusSnowball, _reward.Single);
				}
			}
			
			_takeGiftAnimation.SetBool("Enabled", false);
			_isTakeAnimationMode = false;
			UserDataHolder.OpenGift(_reward);
			_dataController.ReportGiftTaken();
		}
	}
	
	/// <summary>
	/// Inspector-filled slot for one hidden gift kind, matched by Type in OpenGift.
	/// </summary>
	[Serializable]
	public class GiftBonus
	{
		[SerializeField] private BonusType _type;
		[SerializeField] private GameObject _obj;
		[SerializeField] private GameObject _count;
		[SerializeField] private TextMeshController _tmc;
		[SerializeField] private Renderer[] _renderers;

		public BonusType Type => _type;
		public GameObject Obj => _obj;
		public GameObject Cnt => _count;
		public TextMeshController TMC => _tmc;
		public Renderer[] Renderers => _renderers;
	}
}
