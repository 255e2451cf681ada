/*
 * Opens the TreeQuests window, then reports to analytics that the quests button was clicked in the
 * event's Scene.
 */
using Zenject;
using Events.Tree;

namespace EventHandlers.Tree
{
	public class TreeOpenQuestsHandler : IEventHandler<TreeOpenQuests>
	{
		[Inject] private readonly IWindowsController _windowsController;
		[Inject] private readonly IAnalyticsController _analyticsController;

		public void Handle(TreeOpenQuests @event)
		{
			_windowsController.OpenWindow(WindowType.TreeQuests);
			_analyticsController.TreeQuestsButtonClicked(@event.Scene);
		}
	}
}
