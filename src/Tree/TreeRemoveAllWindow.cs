using Events.Tree;

namespace Tree
{
    /// <summary>
    /// Asks whether to remove every toy from the tree; yes publishes the removal.
    /// </summary>
    public class TreeRemoveAllWindow : Windows.BaseWindow
    {
        private void YesButtonClick()
        {
            _windowsController.CloseWindow(WindowType.TreeRemoveAll);
            EventPublisher.Publish(new TreeRemoveAllApplyEvent());
        }

        private void NoButtonClick()
        {
            _windowsController.CloseWindow(WindowType.TreeRemoveAll);
        }
    }
}
