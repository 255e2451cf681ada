/*
 * Gate window for a locked season. Past the first season it shows a fixed 150-coin price.
 * Otherwise it shows either the free-available or the free-unavailable group, depending on
 * IsFirstPaywallLostBy. The player can play a paywall level if lives remain, buy the season for
 * 150 coins, or open it free. Both opening paths close this window and open NewSeason.
 */
using UnityEngine;
using Zenject;

namespace Windows
{
    public class PaywallWindow : BaseWindow
    {
        [Inject] private readonly IScenesController _scenesController;

        [SerializeField] private TextMeshController _price;
        [SerializeField] private GameObject _freeAvailableGroup;
        [SerializeField] private GameObject _freeUnavailableGroup;
        [SerializeField] private GameObject _exitButton;

        private PaywallWindowParams _params;

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);

            _params = @params as PaywallWindowParams;

            // OpenedSeason above 0 shows the price; at 0 exactly one of the two free groups is
            // active.
            if (UserDataHolder.GetOpenedLevel().OpenedSeason > 0)
                _price.SetText(150.ToString());
            else
            {
                _freeAvailableGroup.SetActive(UserDataHolder.IsFirstPaywallLostBy());
                _freeUnavailableGroup.SetActive(!UserDataHolder.IsFirstPaywallLostBy());
            }
            // The exit button is hidden when lives are zero.
            _exitButton.SetActive(UserDataHolder.GetLives() != 0);
            // The analytics season number is the param plus 2: Season 1 is reported as 3.
            AnalyticsEvents.SendOpenEpisodeScreenViewEvent(_params.Season + 2);
        }

        public override void OnClose()
        {
            base.OnClose();

            StopAllCoroutines();
        }

        private void PlayButtonClick()
        {
            // With no lives, BuyLives opens on top and the paywall stays open.
            if (UserDataHolder.GetLives() == 0)
            {
                _windowsController.OpenWindow(WindowType.BuyLives, new BuyLivesWindowParams(LivesWindowCallReason.StartGame));
                return;
            }
            _windowsController.CloseWindow(WindowType.Paywall, true);
            _scenesController.LoadScene(SceneId.Game, new GameParams(_params.Season, 20, LevelType.PayWall, LevelStartCallType.FromMap));
        }

        private void BuyButtonClick()
        {
            // Checks the same 150 coins shown in the price; if coins fall short, the bank opens
            // with Season as the item.
            if (UserDataHolder.CheckCoins(150))
            {
                AnalyticsEvents.SendOpenEpisodeEvent(_params.Season + 2);
                UserDataHolder.OpenSeason(_params.Season, false);

                _windowsController.CloseWindow(WindowType.Paywall, true);
                _windowsController.OpenWindow(WindowType.NewSeason, null);
            }
            else
            {
                _windowsController.OpenWindow(WindowType.Bank, new BankWindowParams(TransactionItem.Season, TransactionCallReason.Season));
            }
        }

        private void GetForFreeButtonClick()
        {
            // Marks the free option as used, then opens the season with true as OpenSeason's
            // second argument, where the paid path passes false.
            UserDataHolder.SetIsFreePaywallUsed(true);
            UserDataHolder.OpenSeason(_params.Season, true);

            _windowsController.CloseWindow(WindowType.Paywall, true);
            _windowsController.OpenWindow(WindowType.NewSeason, null);
        }
    }

    public class PaywallWindowParams : BaseWindowParams
    {
        public int Season;
        public PaywallWindowCallReason CallReason;

        public PaywallWindowParams(int season, PaywallWindowCallReason callReason)
        {
            Season = season;
            CallReason = callReason;
        }
    }
}
