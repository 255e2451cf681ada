using Windows;

namespace EventHandlers
{
    public class OpenBankWindow : IEventHandler<Events.BankButtonClicked>
    {
        private readonly IWindowsController _windowsController;

        public OpenBankWindow(IWindowsController windowsController)
        {
            _windowsController = windowsController;
        }

        /// <summary>
        /// The coins panel's button opens the bank for no particular product.
        /// </summary>
        public void Handle(Events.BankButtonClicked eventMessage)
        {
            _windowsController.OpenWindow(WindowType.Bank, new BankWindowParams(TransactionItem.None, TransactionCallReason.Default));
        }
    }
}
