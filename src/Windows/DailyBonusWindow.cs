/*
 * Shows the daily gift for the day in DailyBonusWindowParams, grants it on the get button, then
 * asks the actions controller to open the invite action window. Invite availability is computed
 * once in Initialize. When invites are available, a close callback chains on to the novice offer
 * window after the invite window closes.
 */
using System;
using UnityEngine;
using Zenject;

namespace Windows
{
    public class DailyBonusWindowParams : BaseWindowParams
    {
        /// <summary>
        /// Used as an index into Constants.EVERYDAY_GIFTS, so it must lie within that array's
        /// bounds.
        /// </summary>
        public int Day;

        public DailyBonusWindowParams(int day)
        {
            Day = day;
        }
    }

    public class DailyBonusWindow : BaseWindow
    {
        [Inject]
        private IActionsController _actionsController;

        [Inject]
        private ISocialController _socialController;
        [Inject]
        private IRewardsController _rewardsController;

        [SerializeField]
        private DailyNodeSpawner NodeSpawner;

        private DailyBonusWindowParams _params;
        private bool _isInviteAvailable = false;

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
            _params = @params as DailyBonusWindowParams;

            UpdateWindow();

            NodeSpawner.Init(_params.Day);
            
            _analytics.SendAppDailyBonusScreenViewEvent();
        }


        public override void OnClose()
        {
            base.OnClose();

        }

        private void GetButtonClick()
        {
            _analytics.SendDailyBonusGift();
            
            _windowsController.CloseWindow(WindowType.DailyBonus);

            // The gift type comes from the constants table, while the count comes from the result
            // of ConsumeEveryDayGift.
            EverydayGiftData giftData = Constants.EVERYDAY_GIFTS[_params.Day];
            PackagePurchased packagePurchased = UserDataHolder.ConsumeEveryDayGift(_params.Day);
            _rewardsController.AddRewardToQueue(giftData.Type, packagePurchased.Count);

            // Both branches try to open the invite window; only when invites are available is a
            // close callback attached.
            if (!_isInviteAvailable)
            {
                _actionsController.TryOpenActionWindow(ActionWindowType.Invite, ActionWindowCallReason.AppStart, false);
            }
            else
            {
                _actionsController.TryOpenActionWindow(ActionWindowType.Invite, ActionWindowCallReason.AppStart,false, OnInvitesWindowClosed);
            }
        }
        
        private void UpdateWindow()
        {
            // Invites count as available only when online, logged in, not on OK, and with at least
            // one invitable friend; this is fixed at Initialize, not rechecked on click.
            _isInviteAvailable = Application.internetReachability != NetworkReachability.NotReachable
                && _socialController.IsLogined()
                && !(_socialController.GetCurrentType()== SocialNetworkType.OK)
                && 0<_socialController.GetInvitableFriends().Count;
        }

        private void OnInvitesWindowClosed()
        {
            
                //Теоретически мы с большой вероятностью можем попасть на начальный оффер после инвайтов, так как обычно входим в игру сначала после дейлика потом инвайты и в конце оффер(если боксы не заюзаны).
            _actionsController.TryOpenActionWindow(ActionWindowType.NoviceOffer, ActionWindowCallReason.AppStart, false);
        }
        
        
    }
}
