/*
 * Offers five extra moves, or lets the player end the level as lost. The price starts at 70 and
 * rises by 18 coins with each earlier moves purchase counted in
 * UserDataHolder.MovesPurchasesCount. It is computed twice, once for the label in Initialize and
 * once for the coin check in BuyLivesButtonClick.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Windows
{
    public class BuyMovesWindow : BaseWindow
    {
        public TextMeshController Message;
        public TextMeshController Moves;
        public TextMeshController Price;
        
        [Inject] 
        private ITaskController _taskController;
        [Inject]
        private CrossPromoController _crossPromoController;
        [Inject]
        private IAnalyticsController _analyticsController;
        [Inject] 
        private IMovesController _movesController;

        public override void Initialize(BaseWindowParams @params)
        {
			base.Initialize(@params);

			Message.SetText(string.Format(LanguageController.GetText(LangElement.BuyMovesWindow_Text),5));

			// For example, after 2 earlier purchases the label shows 70 + 2 * 18 = 106.
			Price.SetText((70 + UserDataHolder.MovesPurchasesCount * 18).ToString());

			Moves.SetText("+" + 5);
			
			_analyticsController.SendViewMoveStore();
        }

        public override void OnClose()
        {
            base.OnClose();
        }

        private void EndGameButtonClick()
        {
            // The window is closed first, then the level is lost with the FromLose reason.
            _windowsController.CloseWindow(WindowType.BuyMoves);
            _taskController.LoseGame(LevelDefeatCallReason.FromLose);
        }

        private void BuyLivesButtonClick()
        {
            // Buys the moves: the same formula as the label decides whether the balance suffices,
            // otherwise the bank window opens.
            if (UserDataHolder.GetCoins() >= 70 + 18 * UserDataHolder.MovesPurchasesCount)
            {
                _analyticsController.SendGetExtraMovesEvent();
                // The window closes, the purchase is recorded, then 5 moves are added, matching
                // the "+5" label.
                _windowsController.CloseWindow(WindowType.BuyMoves);
                UserDataHolder.BuyMoves();
                _movesController.IncreaseMoves(5);
            }
            else
            {
                _windowsController.OpenWindow(WindowType.Bank, new BankWindowParams(TransactionItem.Moves, TransactionCallReason.Moves));
            }
        }
    }
}
