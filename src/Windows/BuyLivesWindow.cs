/*
 * Lets the player restore lives for 80 coins or ask friends for them. The call reason from
 * BuyLivesWindowParams goes to analytics on view and on purchase, and is forwarded to the
 * friend-selection window. Buying with too few coins opens the bank window on top. Asking needs a
 * network connection, and without an earlier social login it opens the authorization window
 * instead.
 */
using System;
using UnityEngine;
using Zenject;

namespace Windows
{
    public class BuyLivesWindowParams:BaseWindowParams
    {
        public LivesWindowCallReason CallReason;

        public BuyLivesWindowParams(LivesWindowCallReason callReason)
        {
            CallReason = callReason;
        }
    }
    
    public class BuyLivesWindow : BaseWindow
    {
        public TextMeshController Price;

        public GameObject AskGroup;
        
        [Inject]
        private ISocialController _socialController;
        [Inject]
        private IRewardsController _rewardsController;

        private BuyLivesWindowParams _params;

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
            _params = @params as BuyLivesWindowParams;
            
            AskGroup.SetActive(false);

            // The same 80 is the threshold in BuyButtonClick, so the label and the check must
            // change together.
            Price.SetText(string.Format(LanguageController.GetText(LangElement.BuyLivesWindow_BuyLabel),80));
            
            _analytics.SendViewAttemptStoreEvent(_params.CallReason);
        }

        public override void OnClose()
        {
            base.OnClose();
        }

        private void BuyButtonClick()
        {
            if (UserDataHolder.GetCoins() >= 80) {

                // The missing-lives count, MAX_LIVES minus current lives, is taken before
                // RestoreLives changes the count.
                _analytics.SendRestoreAttemptsEvent(_params.CallReason,Constants.MAX_LIVES-UserDataHolder.GetLives());
                
                PackagePurchased packagePurchased = UserDataHolder.RestoreLives();
                _windowsController.CloseWindow(WindowType.BuyLives);
                // The reward amount comes from the purchase result, not from the count sent to
                // analytics.
                _rewardsController.AddRewardToQueue(RewardType.Life, packagePurchased.Count);
            }
            else {
                _windowsController.OpenWindow(WindowType.Bank,new BankWindowParams(TransactionItem.Lives, TransactionCallReason.Lives));
            }
        }

        private void AskButtonClick()
        {
                

            // The connectivity check comes first, so neither social window opens while offline.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                _windowsController.OpenWindow(WindowType.NoConnection);
                return;
            }

            // An earlier login leads straight to friend selection with the RequestLives type;
            // otherwise authorization opens with no network preselected.
            if (_socialController.WasLoginedBefore())
            {
                _windowsController.OpenWindow(WindowType.SelectFriends,new SelectFriendsWindowParams(SelectFriendsWindowType.RequestLives,null, _params.CallReason));
            }
            else
            {
                _windowsController.OpenWindow(WindowType.Authorization,
                    new AuthorizationWindowParams(null, AuthWindowCallReason.BuyLivesAskFriend, SocialNetworkType.None));
            }
        }
    }
}
