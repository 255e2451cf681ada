/*
 * The mail list shows one panel per non-empty request or response group held by the social
 * controller, and pages through the panels with the up and down buttons. Pressing a panel's button
 * sends AcceptPost and starts that panel's indicator. The controller then reports back through
 * OnMessageAccepted, which finishes the indicator of each matching panel; after a successful
 * animation the panel is destroyed and the remaining panels close the gap. The handlers subscribed
 * in Initialize must be removed in OnClose, or the controller would go on calling them after the
 * window closes.
 */
using System.Collections.Generic;
using System.Linq;
using com.ootii.Messages;
using UnityEngine;
using Core;
using DG.Tweening;
using Zenject;
using Events;
using Public;
using UI;

namespace Windows
{
	public class MailWindow : BaseWindow
	{
		public GameObject MailPanelPrefab;
		public GameObject PanelsParent;
		public Vector3 DefaultPanelsParentPosition;
		public Vector3 PanelsOffset;
		public GameObject UpButton;
		public GameObject DownButton;
		public GameObject NoMessages;
		/// <summary>
		/// Number of panels visible at once; paging stops when the last panel is in view.
		/// </summary>
		public int PanelsCountOnPage;

		[Inject]
		private ISocialController _socialController;

		[Inject]
		private IInstantiator _instantiator;

		private int _panelIndex;
		private int PanelIndex
		{
			get {
				return _panelIndex;
			}
			set {
				// Clamps to the range 0 through count minus page size; for example, 7 panels with
				// 3 per page give a max of 4, so setting 5 stores 4, and 2 panels give a max of 0.
				int maxIndex = Mathf.Max(0, GetPanelsCount() - PanelsCountOnPage);
				_panelIndex = Mathf.Clamp(value, 0, maxIndex);
				// Slides the whole list by one offset step per index over 0.2 s, and hides the up
				// button at the top and the down button at the bottom.
				PanelsParent.transform.DOLocalMoveY(DefaultPanelsParentPosition.y + _panelIndex * PanelsOffset.y, 0.2f).SetEase(Ease.InOutCubic);
				UpButton.SetActive(_panelIndex > 0);
				DownButton.SetActive(_panelIndex < maxIndex);
			}
		}
		private List<MailWindowPanel> _panels = new List<MailWindowPanel>();

		public override void Initialize(BaseWindowParams @params)
		{
			// Subscribes before base.Initialize and before the panels are built.
			_socialController.OnMessageAccepted += OnMessageAccepted;
			_socialController.OnServerSyncFinished += OnServerSyncFinished;
			base.Initialize(@params);

			InitializePanels();
			// Assigning through the property rather than the field runs the clamp, the slide and
			// the button visibility for the first page.
			PanelIndex = 0;
		}

		public override void OnClose()
		{
			_socialController.OnMessageAccepted -= OnMessageAccepted;
			_socialController.OnServerSyncFinished -= OnServerSyncFinished;
			base.OnClose();
		}

		private void OnMessageAccepted(InviteData data, PostMessageType type, bool isRequest, bool isSuccess)
		{
			// LivesSentEvent is published only for a successful request; responses and failures
			// only finish the indicators.
			if(isSuccess) {
				if(isRequest) {
					EventPublisher.Publish(new LivesSentEvent());
				}
			}
			PostMessageExchangeType exchageType = isRequest ? PostMessageExchangeType.Request : PostMessageExchangeType.Response;
			foreach(MailWindowPanel panel in _panels) {
				if(panel == null) {
					continue;
				}
				// Every panel matching both the message type and the direction finishes its
				// indicator, and OnAnimationComplete receives the outcome when the animation ends.
				if(panel.MessageType == type && panel.ExchangeType == exchageType) {
					panel.FinishIndication(isSuccess, OnAnimationComplete);
				}
			}
		}

		private void OnAnimationComplete(bool isSuccess, PostMessageType type, PostMessageExchangeType exchangeType)
		{
			// Failed panels stay in place with their button shown again, so the user can retry.
			if(isSuccess) {
				DestroyPanel(type, exchangeType);
			}
		}

		private void OnServerSyncFinished(bool isSuccess)
		{
			if(!isSuccess) {
				// A failed server sync closes the mail window; a successful one leaves it open.
				_windowsController.CloseWindow(WindowType.Mail);
			}
		}

		private void DestroyPanels()
		{
			foreach(MailWindowPanel panel in _panels) {
				if(panel != null) {
					Destroy(panel.gameObject);
				}
			}
			_panels.Clear();
		}

		private void DestroyPanel(PostMessageType messageType, PostMessageExchangeType exchangeType)
		{
			// Destroys only the first panel that matches. Its slot is set to null rather than
			// removed, so every loop over _panels skips nulls, and UpdatePanels then packs the
			// remaining panels back together.
			for(int i = 0; i < _panels.Count; i++) {
				MailWindowPanel panel = _panels[i];
				if(panel == null) {
					continue;
				}
				if(panel.MessageType == messageType && panel.ExchangeType == exchangeType) {
					Destroy(panel.gameObject);
					_panels[i] = null;
					UpdatePanels();
					return;
				}
			}
		}

		/// <summary>
		/// Counts groups from the controller's dictionaries with the same non-empty rule
		/// InitializePanels uses, so the paging bound matches the panels that were created.
		/// </summary>
		private int GetPanelsCount()
		{
			int panelsCount = 0;
			foreach(var request in _socialController.Requests) {
				if(request.Value.Count == 0) {
					continue;
				}
				panelsCount++;
			}
			foreach(var response in _socialController.Responses) {
				if(response.Value.Count == 0) {
					continue;
				}
				panelsCount++;
			}
			return panelsCount;
		}

		private void InitializePanels()
		{
			// Rebuilding starts from an empty list at the default scroll position.
			DestroyPanels();
			PanelsParent.transform.localPosition = DefaultPanelsParentPosition;
			// Requests are created before responses, so requests take the upper slots.
			foreach(var request in _socialController.Requests) {
				if(request.Value.Count == 0) {
					continue;
				}
				MailWindowPanel panel = CreatePanel();
				panel.gameObject.SetActive(true);
				panel.Initialize(request.Key, PostMessageExchangeType.Request, request.Value);
			}
			foreach(var response in _socialController.Responses) {
				if(response.Value.Count == 0) {
					continue;
				}
				MailWindowPanel panel = CreatePanel();
				panel.gameObject.SetActive(true);
				panel.Initialize(response.Key, PostMessageExchangeType.Response, response.Value);
			}
			UpdatePanels();
		}

		private void UpdatePanels()
		{
			int panelIndex = 0;
			foreach(MailWindowPanel panel in _panels) {
				if(panel == null) {
					continue;
				}
				// The n-th non-null panel sits at n offsets, so a destroyed panel leaves no gap.
				panel.transform.localPosition = PanelsOffset * panelIndex;
				panelIndex++;
			}
			// The no-messages label is shown only when no live panel remains.
			NoMessages.SetActive(panelIndex == 0);
		}

		private MailWindowPanel CreatePanel()
		{
			GameObject gob = _instantiator.InstantiatePrefab(MailPanelPrefab);
			gob.transform.SetParent(PanelsParent.transform);
			gob.transform.localScale = Vector3.one;
			MailWindowPanel panel = gob.GetComponent<MailWindowPanel>();
			// Every panel reports clicks back to this window through PanelButtonClick.
			panel.ButtonClickAction = PanelButtonClick;
			_panels.Add(panel);
			return panel;
		}

		private void UpButtonClick()
		{
			PanelIndex -= 1;
		}

		private void DownButtonClick()
		{
			PanelIndex += 1;
		}

		private void PanelButtonClick(PostMessageType messageType, PostMessageExchangeType exchangeType, MailWindowPanel panel, List<string> ids)
		{
			// With no network, the no-connection window opens with null params, which it shows as
			// the lost-connection text, and nothing is sent.
			if(Application.internetReachability == NetworkReachability.NotReachable) {
				_windowsController.OpenWindow(WindowType.NoConnection, null);
				return;
			}
			bool isRequest = exchangeType == PostMessageExchangeType.Request;
			// The play-with-friends text is the default; only LivesGift switches it to a give text
			// for requests or a thank text for responses.
			string message = LanguageController.GetText(LangElement.Post_PlayWithFriends_1);
			if(isRequest) {
				if (messageType == PostMessageType.LivesGift) {
					message = LanguageController.GetText(LangElement.Mail_Life_Give);
				}
			}
			else {
				if (messageType == PostMessageType.LivesGift) {
					message = LanguageController.GetText(LangElement.Mail_Life_Thank);
				}
			}
			InviteData inviteData = new InviteData(message, "https://apps.facebook.com/YOUR_APP_NAMESPACE");
			inviteData.UserIds = ids.ToArray();
			_socialController.AcceptPost(inviteData, messageType, isRequest);
			// The panel hides its button until OnMessageAccepted finishes its indicator.
			panel.StartIndication();
		}
	}
}
