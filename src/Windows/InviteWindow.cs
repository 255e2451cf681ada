/*
 * Paged, searchable list for inviting social friends one at a time. Initialize wires each
 * preplaced slot's invite button, loads the invitable friends and shows page 0. Typing in the
 * search field reloads the filtered list and resets to page 0. The CurrentPage setter clamps the
 * page, toggles the arrows and redraws the slots; each invite is sent through the social
 * controller and logged to several analytics sinks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Windows
{
	public class InviteWindow : SocialActivityWindow
	{
		[SerializeField]
		private int _friendsCountOnPage;

		[Inject]
		private AvatarController _avatarController;

		[SerializeField]
		private GameObject _leftArrow;

		[SerializeField]
		private GameObject _rightArrow;

		[SerializeField]
		private Text _finder;

		[SerializeField]
		private InputField _inputField;

		[SerializeField]
		private GameObject _notFound;

		/// <summary>
		/// Fixed set of on-screen slots reused for every page; slots beyond the current page's
		/// friends are hidden.
		/// </summary>
		public List<VKNodeItem> Friends;

		[Inject]
		private IFBStatController _fbStatController;

		/// <summary>
		/// Current filtered list in random order; it is replaced on each search change.
		/// </summary>
		private List<SocialProfile> _invitableFriends = new List<SocialProfile>();
		/// <summary>
		/// Ids invited while this instance exists. Slots are drawn as already invited for these
		/// ids.
		/// </summary>
		private List<string> _invitedFriends = new List<string>();

		private int _currentPage;
		private InviteWindowParams _params;

		[SerializeField]
		private Canvas _inputFieldCanvas;

		public int CurrentPage
		{
			get { return _currentPage; }
			set
			{
				// Integer division gives the last page index. For example, 13 friends with 6 per
				// page gives 12/6 = 2, so pages 0 to 2; 0 friends gives -1/6 = 0.
				var maxPage = Mathf.Max(0, (_invitableFriends.Count - 1) / _friendsCountOnPage);
				_currentPage = Mathf.Clamp(value, 0, maxPage);
				
				_leftArrow.SetActive(_currentPage > 0);
				_rightArrow.SetActive(_currentPage < maxPage);
				UpdateGrid();
			}
		}

		public override void Initialize(BaseWindowParams @params)
		{
			_params = @params as InviteWindowParams;

			foreach (var vkNodeItem in Friends)
			{
				vkNodeItem.SetButtonActive(true);
				vkNodeItem.InviteCallback = InviteButtonClick;
			}

			base.Initialize(@params);
			_finder.text = string.Empty;
			UpdateFriends();
			CurrentPage = 0;
			// Added on every Initialize and removed in OnClose, so each open subscribes exactly
			// once.
			_inputField.onValueChanged.AddListener(OnFinderChanged);

			AndroidMobileApplication.Instance.SendInviteScreenView(_params.CallReason);
			if (Camera.main != null)
			{
				_inputFieldCanvas.worldCamera = Camera.main;
			}
		}

		public override void OnClose()
		{
			base.OnClose();
			_inputField.onValueChanged.RemoveListener(OnFinderChanged);
			if (_params.Callback != null)
			{
				_params.Callback();
			}
		}

		private void UpdateGrid()
		{
			for (int i = 0; i < Friends.Count; i++)
			{
				// The friend index is page times page size plus slot. For example, page 1, 6 per
				// page, slot 2 gives index 8.
				if (CurrentPage * _friendsCountOnPage + i < _invitableFriends.Count)
				{
					Friends[i].gameObject.SetActive(true);
					var friend = _invitableFriends[CurrentPage * _friendsCountOnPage + i];
					Friends[i].Init(friend, _avatarController, _invitedFriends.Contains(friend.Uid));
				}
				else
				{
					Friends[i].gameObject.SetActive(false);
				}
			}

			_notFound.SetActive(_invitableFriends.Count == 0);
		}

		private void LeftButtonClick()
		{
			CurrentPage -= 1;
		}

		private void RightButtonClick()
		{
			CurrentPage += 1;
		}

		private void OnFinderChanged(string value)
		{
			UpdateFriends(value);
			CurrentPage = 0;
		}

		private void InviteButtonClick(VKNodeItem slot)
		{
			var inviteData = new InviteData(LanguageController.GetText(LangElement.SelectFriendsWindow_SendInviteTitle),"http://vk.com/appYOUR_APP_ID");
			inviteData.UserIds = new[] { slot.ID };
			_socialController.Invite(inviteData);
			// Recorded so the slot shows as invited the next time the grid is redrawn.
			_invitedFriends.Add(slot.ID);
			AndroidMobileApplication.Instance.SendInviteInvitation(_params.CallReason, 1);
			_fbStatController.LogInvite(1);

			// Viral-quest invitations are also counted as an app task event.
			if (_params.CallReason == InviteFriendsCallReason.FromViralQuest)
			{
				AndroidMobileApplication.Instance.SendAppTaskInvitationEvent(1);
			}
		}

		private void UpdateFriends(string value = "")
		{
			// The match is a case-insensitive substring test, and an empty value keeps everyone.
			// Because of the random sort, each search change reshuffles the list.
			System.Random random = new System.Random();
			_invitableFriends = _socialController.GetInvitableFriends()
				.Where(c => c.Name.ToLower().Contains(value.ToLower()))
				.OrderBy(c => random.Next())
				.ToList();
		}
	}
}
