/*
 * Holds the tree screen's scene references and turns UI clicks into events. Each click handler
 * creates one event object and hands it to EventPublisher, leaving the handling to subscribers.
 * TreeScale scales every registered scaler and attaches the optional callback to the first one
 * only.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Tree
{
	////////////////////////////////////////////
	//
	// This is just a View Layer
	//
	////////////////////////////////////////////
	public class TreeView : MonoBehaviour
	{
		/// <summary>
		/// Only the first scaler gets the callback, so it runs once rather than once per scaler.
		/// Each scaler sets its scale before its first yield, so all of them are already scaled
		/// when the callback fires. With an empty list the callback never runs.
		/// </summary>
		public void TreeScale(float scale, System.Action callback = null)
		{
			var callbackAssigned = false;
			foreach (var scaler in TreeScalers)
			{
				if (callbackAssigned)
				{
					scaler.Scale(scale);
				}
				else
				{
					scaler.Scale(scale, callback);
					callbackAssigned = true;
				}
			}
		}

		public void ShopButtonClick()
		{
			Events.Tree.TreeOpenShop ev = new Events.Tree.TreeOpenShop();
			EventPublisher.Publish(ev);
		}

		public void StoreButtonClick()
		{
			Events.Tree.TreeOpenStore ev = new Events.Tree.TreeOpenStore();
			EventPublisher.Publish(ev);
		}

		public void QuestsButtonClick()
		{
			// The quests event carries the Tree17 scene id as its argument.
			Events.Tree.TreeOpenQuests ev = new Events.Tree.TreeOpenQuests(SceneId.Tree17);
			EventPublisher.Publish(ev);
		}

		public void ExitButtonClick()
		{
			Events.Tree.TreeBackToMap evnt = new Events.Tree.TreeBackToMap();
			EventPublisher.Publish(evnt);
		}

		public void SaveTreeClick()
		{
			var ev = new Events.Tree.SaveTree();
			EventPublisher.Publish(ev);
		}

		public void CancelTreeClick()
		{
			Events.Tree.CancelTree ev = new Events.Tree.CancelTree(null);
			EventPublisher.Publish(ev);
		}

		public void RemoveAllClick()
		{
			var ev = new Events.Tree.TreeRemoveAllClickEvent();
			EventPublisher.Publish(ev);
		}

		public void ClickTree()
		{
			var ev = new Events.Tree.TreeEditMode(null);
			EventPublisher.Publish(ev);
		}

		public void TimerClick()
		{
			var evnt = new Events.Tree.GiftTimerEvent();
			EventPublisher.Publish(evnt);
		}


		public void OpenGift()
		{
			var evnt = new Events.Tree.GiftOpenEvent();
			EventPublisher.Publish(evnt);
		}


		/// <summary>
		/// Every scaler that TreeScale resizes, filled in the inspector.
		/// </summary>
		[SerializeField]
		private List<TreeScaler> TreeScalers;

		public Camera GUICamera;
		public Camera Camera;
		public PolygonCollider2D TreeCollider;
		public Transform TreeColliderTransform;
		public List<GameObject > Garlands;
		public List<TinselGUI> Tinsels;
		public Transform ToyPoolParent;

		public TreeDepthOrder DepthOrderScript;
		public tk2dUIItem treeUIItem;
		public GameObject ViewLayout;
		public GameObject EditLayout;
		public GameObject ToyPrefab;
		public List<TreeStoreButton> StoreButtons;
		/// <summary>
		/// The gift component of this screen, exposed so other code can reach it.
		/// </summary>
		public TreeGift GiftScript;

		public void TreeTutorsMode()
		{
		}

		public void CheatsStoreClick()
		{
		}

		public GameObject ShareButton;
		public GameObject ShareButtonStub;
		public BaseAsyncIndication ShareIndicator;
		public GameObject ShareProgress;
		public GameObject ShareSuccess;
		public GameObject ShareFail;
	}

	[Serializable]
	public class TinselGUI
	{
		public TinselGroup Group;
		public GameObject GameObject;
		public tk2dSprite Sprite;
	}
}
