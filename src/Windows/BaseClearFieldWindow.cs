/*
 * Offers to clear a captured field for coins: the clear button pays when the user has enough
 * coins, reports Clear to the caller's callback and closes, and otherwise opens the bank with this
 * window's transaction item and reason. Closing or restarting report Defeat instead.
 */
using Zenject;

namespace Windows
{
    public class BaseClearFieldWindow : BaseWindow
    {
        [Inject] private IAnalyticsController _analyticsController;
        public TextMeshController Price;

        public ClearFieldType ClearFieldType;

        public TransactionItem TransactionItem;
        public TransactionCallReason BankWindowCallReason;
        
        protected ClearFieldWindowParams _params;

        public override void Initialize(BaseWindowParams @params)
        {
            _params = @params as ClearFieldWindowParams;
            base.Initialize(@params);
            // The shown price is fixed at 70 and does not vary with ClearFieldType.
            Price.SetText(string.Format(LanguageController.GetText(LangElement.BirdWindow_Find_2), 70));
            _analyticsController.SendFieldCapturedScreenViewEvent(ClearFieldType);
        }

        public override void OnClose()
        {
            base.OnClose();
        }

        void ClearFieldButtonClick()
        {
            // Yeti, Bird and Petard cost 70; Snow and any other type leave the price at 0, so the
            // coin check below passes for any non-negative balance.
            int priceMechanicFail = 0;
            switch (ClearFieldType)
            {
                case ClearFieldType.Yeti:
                    priceMechanicFail = 70;
                    break;
                case ClearFieldType.Bird:
                    priceMechanicFail = 70;
                    break;
                case ClearFieldType.Petard:
                    priceMechanicFail = 70;
                    break;
                case ClearFieldType.Snow:
                    break;
            }


            //Чек денег
            if (UserDataHolder.GetCoins() >= priceMechanicFail)
            {
                // The deduction itself is left to UserDataHolder by type; priceMechanicFail only
                // gates the check and feeds the analytics value.
                UserDataHolder.PayForMechanicFailure(ClearFieldType);
                _params.Callback(ClearFieldType, ClearFieldResult.Clear);
                _analyticsController.SendFieldCapturedPurchasedEvent(ClearFieldType, priceMechanicFail);
                _windowsController.CloseWindow(WindowType, true);
                return;
            }

            //денег мало, то идем в магазин
            _windowsController.OpenWindow(WindowType.Bank,
                new BankWindowParams(TransactionItem, BankWindowCallReason));
        }

        /// <summary>
        /// Requires ClearFieldWindowParams with a Callback set.
        /// </summary>
        void CloseWindowButtonClick()
        {
            _params.Callback(ClearFieldType, ClearFieldResult.Defeat);
            _windowsController.CloseWindow(WindowType, true);
        }

        /// <summary>
        /// Restart behaves exactly like closing: the caller receives Defeat.
        /// </summary>
        void RestartButtonClick()
        {
            CloseWindowButtonClick();
        }
    }
}
