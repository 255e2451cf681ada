/*
 * Event carrying the scene id that LoadTreeSceneButton reports to analytics.
 */
namespace Events.MapEvents
{
	public class LoadTreeScene
	{
		public SceneId Scene { get; private set; }
		public LoadTreeScene(SceneId scene)
		{
			Scene = scene;
		}
	}
}
