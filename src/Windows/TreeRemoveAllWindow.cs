using Events.Tree;

namespace Windows
{
	/// <summary>
	/// Asks before every decoration is taken off the tree; the apply button confirms and closes.
	/// </summary>
	public class TreeRemoveAllWindow : BaseWindow
	{
		private void ApplyButtonClick()
		{
			EventPublisher.Publish(new TreeRemoveAllApplyEvent());
			CloseButtonClick();
		}
	}
}
