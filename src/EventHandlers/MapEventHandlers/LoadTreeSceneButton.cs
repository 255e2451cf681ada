/*
 * Handles a LoadTreeScene event by asking the scenes controller to load the Tree17 scene with new
 * TreeParams, then reporting the event's Scene to analytics.
 */
using Events.MapEvents;
using Zenject;

namespace EventHandlers.MapEventHandlers
{
	/// <summary>
	/// Load tree scene button.
	/// </summary>
	public class LoadTreeSceneButton : IEventHandler<LoadTreeScene>
	{
		[Inject] private readonly IScenesController _scenesController;
		[Inject] private readonly IAnalyticsController _analyticsController;

		public void Handle(LoadTreeScene @event)
		{
			_scenesController.LoadScene(SceneId.Tree17, new global::Tree.TreeParams());
			_analyticsController.TreeButtonClicked(@event.Scene);
		}
	}
}
