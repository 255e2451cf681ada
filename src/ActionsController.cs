/*
 * Decides whether to show a promotional window and which one, cycling through the window types
 * listed on ActionsView and skipping any the player can no longer use. Purchase flags and the last
 * shown window live in an OffersData record. That record is loaded in Initialize and written back
 * through PlayerPrefsSaver after each purchase report and each successful open. A games counter,
 * raised by IncreaseGamesCount, throttles windows requested from level clicks.
 */
using System;
using UnityEngine;
using Zenject;


	public class ActionsController : IInitializable, IActionsController
	{
		private readonly ActionsView _view;
		private readonly ISocialController _socialController;
		private readonly IWindowsController _windowsController;

		private OffersData _offersData;
		
		private int _gamesCount;

		public ActionsController(ActionsView view, ISocialController socialController, IWindowsController windowsController)
		{
			_view = view;
			_socialController = socialController;
			_windowsController = windowsController;
		}

		/// <summary>
		/// Must run before any other method, since every other path reads _offersData.
		/// </summary>
		public void Initialize()
		{
			EventSubscriptions.Add<EventHandlers.ReportActionPurchased> ();
			_offersData = PlayerPrefsSaver.ReadActionsData();
		}

		public void ReportOfferPurchased(OfferType offerType)
		{
			switch (offerType)
			{
				case OfferType.Novice:
					_offersData.IsNoviceOfferPuchased = true;
					break;
				case OfferType.HalfPrice:
					_offersData.IsHalfPriceOfferPurchased = true;
					break;
				case OfferType.Double:
					_offersData.IsDoubleOfferPurchased = true;
					break;
			}

			PlayerPrefsSaver.WriteActionsData(_offersData);
		}

		public void IncreaseGamesCount()
		{
			_gamesCount++;
		}

		/// <summary>
		/// Picks the type after the last one shown and tries it without further retries.
		/// </summary>
		public bool TryOpenActionWindow(ActionWindowCallReason callReason, Action onClosedCallback = null)
		{
			ActionWindowType actionType = GetNextAvailableWindow(_offersData.LastOpenedOfferWindow);
			return TryOpenActionWindow(actionType, callReason, false, onClosedCallback);
		}

		public bool TryOpenActionWindow(ActionWindowType actionType, ActionWindowCallReason callReason, bool tryOpenNextIfUnavailable, Action onClosedCallback = null)
		{
		    // No window is shown until UserDataHolder.IsLevelPassed(0, 5, LevelType.Normal) holds
		    // and GetEverdayGiftData() is negative.
		    if (!UserDataHolder.IsLevelPassed(0, 5, LevelType.Normal) || (UserDataHolder.GetEverdayGiftData() >= 0))
		    {
		        return false;
		    }
			// Level clicks are ignored until IncreaseGamesCount has run at least
			// GamesCountBetweenOffers times since the last reset, e.g. 3 calls when the value is
			// 3.
			if (callReason == ActionWindowCallReason.LevelClick && _gamesCount < _view.GamesCountBetweenOffers)
			{
				return false;
			}

			bool isAvailable;
			switch (actionType)
			{
				case ActionWindowType.None:
					isAvailable = false;
					break;
				case ActionWindowType.Unavailable:
					isAvailable = false;
					break;
				default:
					isAvailable = IsWindowAvailable(actionType);
					break;
			}

			// The counter is kept when a retry will follow, so the retried call still passes the
			// check above; that retry resets it whether or not it opens anything.
			if (callReason == ActionWindowCallReason.LevelClick && (isAvailable || !tryOpenNextIfUnavailable))
			{
				_gamesCount = 0;
			}

			if (!isAvailable)
			{
				if (tryOpenNextIfUnavailable)
				{
					// The retry goes through GetNextAvailableWindow with retries off, so recursion
					// is at most one level deep.
					return TryOpenActionWindow(callReason, onClosedCallback);
				}

				// Callers waiting on the close callback still get it when nothing opens.
				if (onClosedCallback != null)
				{
					onClosedCallback();
				}

				return false;
			}
		    
		    switch (actionType)
			{
				case ActionWindowType.NoviceOffer:
					_windowsController.OpenWindow(WindowType.Offer,new Windows.OfferWindowParams(OfferType.Novice, onClosedCallback, callReason));
					break;
				case ActionWindowType.HalfPriceOffer:
					_windowsController.OpenWindow(WindowType.Offer, new Windows.OfferWindowParams(OfferType.HalfPrice, onClosedCallback, callReason));
					break;
				case ActionWindowType.DoubleOffer:
					_windowsController.OpenWindow(WindowType.Offer, new Windows.OfferWindowParams(OfferType.Double, onClosedCallback, callReason));
					break;
				case ActionWindowType.Invite:
					EventPublisher.Publish(new Events.InviteFriendsWindowRequested(onClosedCallback, InviteFriendsCallReason.Popup));
					break;
			}

			// Recorded so the next rotation starts after this type.
			_offersData.LastOpenedOfferWindow = actionType;
			PlayerPrefsSaver.WriteActionsData(_offersData);

			return true;
		}

		private ActionWindowType GetNextAvailableWindow(ActionWindowType lastWindow)
		{
			// With nothing shown yet, the novice offer comes first; the caller checks whether it
			// is available.
			if (lastWindow == ActionWindowType.None)
			{
				return ActionWindowType.NoviceOffer;
			}
			
			int lastWindowIndex = _view.Windows.IndexOf(lastWindow);
			// Start after the last shown type, wrapping from the end to 0; a type missing from the
			// list gives IndexOf -1 and so also starts at 0.
			lastWindowIndex = lastWindowIndex == _view.Windows.Count - 1 ? 0 : lastWindowIndex + 1;

			int index = lastWindowIndex;

			while (true)
			{
				ActionWindowType current = _view.Windows[index];
				if (IsWindowAvailable(current))
				{
					return current;
				}
				// Stop after one full lap, on reaching the last shown type or the slot just before
				// the start. Example: four types with the last at index 1 start at 2, check 2, 3,
				// 0, 1, then give Unavailable.
				if (current == lastWindow || index == (lastWindowIndex + _view.Windows.Count - 1) % _view.Windows.Count)
				{
					return ActionWindowType.Unavailable;
				}
				if (index == _view.Windows.Count - 1)
				{
					index = -1;
				}
				index++;
			}
		}

		private bool IsCanOpenSelectFriendsWindow()
		{
			return Application.internetReachability != NetworkReachability.NotReachable &&
				   _socialController.IsLogined() &&
				   _socialController.GetCurrentType() != SocialNetworkType.OK;
		}

		private bool IsWindowAvailable(ActionWindowType window)
		{
			switch (window)
			{
				case ActionWindowType.NoviceOffer:
					return !_offersData.IsNoviceOfferPuchased;
				case ActionWindowType.HalfPriceOffer:
					return !_offersData.IsHalfPriceOfferPurchased;
				case ActionWindowType.DoubleOffer:
					return !_offersData.IsDoubleOfferPurchased;
				case ActionWindowType.Invite:
					return IsCanOpenSelectFriendsWindow() && _socialController.IsInvFriendsReceived() && _socialController.GetInvitableFriends().Count > 0;
				case ActionWindowType.LivesGift:
					return IsCanOpenSelectFriendsWindow() && _socialController.IsAppFriendsReceived() && _socialController.GetAppFriends().Count > 0;
			}
			return false;
		}

	}
