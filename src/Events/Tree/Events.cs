using System;
using Tree;

namespace Events.Tree
{
	/// <summary>
	/// Base class for events carrying an optional action that is run after a mode switch.
	/// </summary>
	public class CallbackEvent
	{
		public Action Callback { get; private set; }
		public CallbackEvent(Action callback)
		{
			Callback = callback;
		}
	}

	/// <summary>
	/// Button back to map event clicked.
	/// </summary>
	public class TreeBackToMap
	{
	}

	/// <summary>
	/// Button save event clicked.
	/// </summary>
	public class SaveTree
	{
	}

	/// <summary>
	/// Button cancel event clicked.
	/// </summary>
	public class CancelTree : CallbackEvent
	{
		/// <summary>
		/// The callback defaults to null, so a cancel without a callback is allowed.
		/// </summary>
		public CancelTree(Action callback = null) : base(callback)
		{
		}
	}

	public class TreeRemoveAllClickEvent
	{
	}

	/// <summary>
	/// Remove all decorations from the tree event.
	/// </summary>
	public class TreeRemoveAllApplyEvent
	{
	}

	/// <summary>
	/// Toggle edit mode event.
	/// </summary>
	public class TreeEditMode : CallbackEvent
	{
		public TreeEditMode(Action callback = null) : base(callback)
		{
		}
	}

	/// <summary>
	/// Toggle view mode event.
	/// </summary>
	public class TreeViewMode : CallbackEvent
	{
		public TreeViewMode(Action callback = null) : base(callback)
		{
		}
	}

	public class GiftTimerEvent
	{
	}

	public class GiftOpenEvent
	{
	}

	/// <summary>
	/// Open decorations shop event.
	/// </summary>
	public class TreeOpenShop
	{
	}

	public class TreeOpenStore
	{
	}

	public class TreeOpenQuests
	{
		public SceneId Scene { get; private set; }
		public TreeOpenQuests(SceneId scene)
		{
			Scene = scene;
		}
	}

	public class TreeQuestClaimEvent
	{
		public TreeDecorKind Reward { get; private set; }
		public TreeQuestClaimEvent(TreeDecorKind reward)
		{
			Reward = reward;
		}
	}

    public class TreePostFinishedEvent
    {
        public bool IsSuccess;
        public PostWallData PostWallData;

        public TreePostFinishedEvent(bool isSuccess, PostWallData postWallData)
        {
            IsSuccess = isSuccess;
            PostWallData = postWallData;
        }
    }

    public class PayDecorEvent
    {
        public Payment.ShopType ShopType { get; private set; }
		public bool CloseWindow { get; private set; }
        /// <summary>
        /// Closes the decorations window by default.
        /// </summary>
        public PayDecorEvent(Payment.ShopType shopType, bool closeWindow = true)
        {
            ShopType = shopType;
			CloseWindow = closeWindow;
        }
    }
}
