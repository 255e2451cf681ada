/*
 * Offers the player a choice after a petard failure: give up, which reports Defeat, or pay 70
 * coins, which reports IncreasePetardTimers. The result goes back through the callback in
 * PetardWindowParams after the window is closed. With too few coins the bank opens instead, and
 * this window stays open without calling the callback.
 */
using Zenject;

namespace Windows
{
    public class PetardWindow : BaseWindow
    {
        [Inject] private CrossPromoController _crossPromoController;
        [Inject] private IAnalyticsController _analyticsController;

        [UnityEngine.SerializeField] private TextMeshController PriceLabel;

        private PetardWindowParams _params;

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);

            _params = @params as PetardWindowParams;

            PriceLabel.SetText(LangElement.PetardWindow_Buy, 70);
            _analyticsController.SendTileTimerScreenView();
        }

        public override void OnClose()
        {
            base.OnClose();
        }

        private void CloseWindowButtonClick()
        {
            _windowsController.CloseWindow(WindowType.Petard, true);
            _params.Callback(PetardWindowResult.Defeat);
        }

        /// <summary>
        /// Restart behaves exactly like closing: both report Defeat.
        /// </summary>
        private void RestartButtonClick()
        {
            CloseWindowButtonClick();
        }

        private void BuyButtonClick()
        {
            // Compares against the same 70 shown on the price label; the payment itself goes
            // through PayForMechanicFailure.
            if (UserDataHolder.GetCoins() >= 70)
            {
                _analyticsController.SendTileTimerPurchase();

                UserDataHolder.PayForMechanicFailure(ClearFieldType.Petard);

                _windowsController.CloseWindow(WindowType.Petard, true);
                _params.Callback(PetardWindowResult.IncreasePetardTimers);
            }
            else
            {
                _windowsController.OpenWindow(WindowType.Bank, new BankWindowParams(TransactionItem.Petard, TransactionCallReason.Petard));
            }
        }
    }

    public class PetardWindowParams : BaseWindowParams
    {
        public PetardWindowParams(System.Action<PetardWindowResult> callback)
        {
            Callback = callback;
        }

        public System.Action<PetardWindowResult> Callback { get; private set; }
    }
}
