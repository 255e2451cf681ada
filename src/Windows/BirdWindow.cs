/*
 * Shows a paid choice priced at 70 coins and reports the outcome through the callback in
 * BirdWindowParams. Paying invokes it with DestroyEscapedBirds. Closing or restarting invokes it
 * with Defeat. With too few coins the bank window opens, and this window stays open without
 * invoking the callback.
 */
using System;
using UnityEngine;
using Zenject;

namespace Windows
{
    public class BirdWindowParams : BaseWindowParams
    {
        public Action<BirdWindowResult> Callback;
        public BirdWindowParams(Action<BirdWindowResult> callback)
        {
            Callback = callback;
        }
    }
    
    public class BirdWindow : BaseWindow
    {
        public TextMeshController Price;
        
        [Inject]
        private IAnalyticsController _analyticsController;

        private BirdWindowParams _params;

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
            _params = @params as BirdWindowParams;
            // The same 70 is checked against the coin balance in FindBirdButtonClick, so the label
            // and the check must change together.
            Price.SetText(string.Format(LanguageController.GetText(LangElement.BirdWindow_Find_2),70));
            _analyticsController.SendLostTargetScreenViewEvent();
        }

        public override void OnClose()
        {
            base.OnClose();
        }

        /// <summary>
        /// Closes the window first and then reports Defeat; RestartButtonClick reuses this, so both
        /// buttons give the same result.
        /// </summary>
        private void CloseWindowButtonClick()
        {
            _windowsController.CloseWindow(WindowType.Bird);
            _params.Callback.Invoke(BirdWindowResult.Defeat);
        }

        private void RestartButtonClick()
        {
            CloseWindowButtonClick();
        }

        private void FindBirdButtonClick()
        {
            // A balance of exactly 70 is enough, because the comparison is greater-or-equal.
            if (UserDataHolder.GetCoins()>=70)
            {
                _analyticsController.SendLostTargetEvent();
                // Here the callback runs before the window is closed, the opposite order to
                // CloseWindowButtonClick.
                UserDataHolder.PayForMechanicFailure(ClearFieldType.Bird);
                _params.Callback.Invoke(BirdWindowResult.DestroyEscapedBirds);
                _windowsController.CloseWindow(WindowType.Bird);
            }
            else
            {
                _windowsController.OpenWindow(WindowType.Bank,new BankWindowParams(TransactionItem.Bird, TransactionCallReason.Bird));
            }
            
        }
    }
}
