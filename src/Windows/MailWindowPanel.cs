/*
 * A mail panel shows one message group: an icon, a text chosen by message type and direction, an
 * action button, and one avatar slot per friend id. Initialize looks up its graphics in the
 * serialized lists and fills the friend slots. On click, the panel passes its type, direction,
 * itself and its ids to ButtonClickAction. StartIndication and FinishIndication bracket the
 * request, and the stored callback receives the outcome once the indicator's animation ends.
 */
using System.Collections.Generic;
using com.ootii.Messages;
using UI;
using UnityEngine;
using Zenject;
using Core;
using System;

namespace Windows
{
	public class MailWindowPanel : MonoBehaviour
	{
		[Inject]
		private AvatarController _avatarController;

		[Inject]
		private ISocialController _socialController;

		/// <summary>
		/// Set by MailWindow.CreatePanel; ButtonClick invokes it without a null check, so it must
		/// be assigned before the panel can be clicked.
		/// </summary>
		public Action<PostMessageType, PostMessageExchangeType, MailWindowPanel, List<string>> ButtonClickAction;

		[SerializeField]
		private tk2dSprite _iconSprite;
		[SerializeField]
		private TextMeshController _message;
		[SerializeField]
		private TextMeshController _buttonText;
		[SerializeField]
		private BaseAsyncIndication _indication;
		[SerializeField]
		private GameObject _buttonGroup;
		/// <summary>
		/// Both graphics lists must hold an entry for every message type and direction used; a
		/// missing entry returns null and the lookups in Initialize then throw.
		/// </summary>
		[SerializeField]
		private List<PanelPostGraphicsData> _panelPostData = new List<PanelPostGraphicsData>();
		[SerializeField]
		private List<PanelExchangeGraphicsData> _panelExchangeData = new List<PanelExchangeGraphicsData>();
		/// <summary>
		/// Fixed set of avatar slots; any ids beyond their count are not shown.
		/// </summary>
		[SerializeField]
		private List<FriendElement> _friends = new List<FriendElement>();

		private PostMessageType _messageType;
		private PostMessageExchangeType _exchangeType;
		private List<string> _ids = new List<string>();
		private Action<bool, PostMessageType, PostMessageExchangeType> _onAnimationFinishedCallback;
		/// <summary>
		/// Outcome kept from FinishIndication and passed to the callback, instead of the result the
		/// indicator reports.
		/// </summary>
		private bool _isSuccess;

		public PostMessageType MessageType { get { return _messageType; } }
		public PostMessageExchangeType ExchangeType { get { return _exchangeType; } }

		public void Initialize(PostMessageType messageType, PostMessageExchangeType exchangeType, List<string> ids)
		{
			_messageType = messageType;
			_exchangeType = exchangeType;
			if(messageType == PostMessageType.LivesGift) {
				// A lives gift keeps only the first id, so the list must not be empty; other types
				// keep every id.
				_ids = new List<string>() { ids[0] };
			}
			else {
				_ids = ids;
			}
			PanelPostGraphicsData postData = GetPostData(messageType);
			PanelPostGraphicsData.ExchangeData exchangeData = postData.GetExchangeData(exchangeType);
			PanelExchangeGraphicsData exchangeGraphicsData = GetExchageData(exchangeType);
			_iconSprite.SetSprite(postData.IconSpriteName);
			_message.SetText(LanguageController.GetText(exchangeData.MessageElement));
			_buttonText.SetText(LanguageController.GetText(exchangeGraphicsData.ButtonTextElement));
			_buttonGroup.SetActive(true);
			for(int i = 0; i < _friends.Count; i++) {
				FriendElement friendElement = _friends[i];
				friendElement.Initialize(_socialController, _avatarController);
				// Slots past the id count are hidden; for example, 3 slots and 2 ids show two
				// avatars.
				bool isFriendExist = i < _ids.Count;
				friendElement.gameObject.SetActive(isFriendExist);
				if(isFriendExist) {
					friendElement.SetUser(_ids[i]);
				}
			}
		}

		public void StartIndication()
		{
			_buttonGroup.SetActive(false);
			_indication.ReportOperationStart();
		}

		/// <summary>
		/// Adds a single handler per call; it is removed once the animation has finished.
		/// </summary>
		public void FinishIndication(bool isSuccess, Action<bool, PostMessageType, PostMessageExchangeType> callback)
		{
			_isSuccess = isSuccess;
			// The outcome and callback are stored before ReportOperationEnd, because
			// OnAnimationFinished reads them.
			_onAnimationFinishedCallback = callback;
			_indication.OnAnimationFinished -= OnAnimationFinished;
			_indication.OnAnimationFinished += OnAnimationFinished;
			_indication.ReportOperationEnd(isSuccess);
		}

		private void OnAnimationFinished(bool result)
		{
			// Detaches itself before running the callback, which may destroy this panel.
			_indication.OnAnimationFinished -= OnAnimationFinished;
			// The button is shown again before the callback, so a failed panel that survives can
			// be pressed again.
			_buttonGroup.SetActive(true);
			if(_onAnimationFinishedCallback != null) {
				_onAnimationFinishedCallback.Invoke(_isSuccess, MessageType, ExchangeType);
			}
		}

		/// <summary>
		/// Returns the first entry that matches, or null if none does.
		/// </summary>
		private PanelPostGraphicsData GetPostData(PostMessageType messageType)
		{
			foreach(PanelPostGraphicsData data in _panelPostData) {
				if(data.MessageType == messageType) {
					return data;
				}
			}
			return null;
		}

		private PanelExchangeGraphicsData GetExchageData(PostMessageExchangeType exchangeType)
		{
			foreach(PanelExchangeGraphicsData data in _panelExchangeData) {
				if(data.Type == exchangeType) {
					return data;
				}
			}
			return null;
		}

		private void ButtonClick()
		{
			ButtonClickAction.Invoke(_messageType, _exchangeType, this, _ids); 
		}

		[System.Serializable]
		public class PanelPostGraphicsData
		{
			public PostMessageType MessageType;
			public string IconSpriteName;
			public List<ExchangeData> Exchange = new List<ExchangeData>();

			/// <summary>
			/// Returns the first entry for the direction, or null if none matches.
			/// </summary>
			public ExchangeData GetExchangeData(PostMessageExchangeType type)
			{
				foreach(ExchangeData data in Exchange) {
					if (data.ExchangeType == type) {
						return data;
					}
				}
				return null;
			}

			[System.Serializable]
			public class ExchangeData
			{
				public PostMessageExchangeType ExchangeType;
				public LangElement MessageElement;
			}
		}

		[System.Serializable]
		public class PanelExchangeGraphicsData
		{
			public PostMessageExchangeType Type;
			public LangElement ButtonTextElement;
		}
	}
}
