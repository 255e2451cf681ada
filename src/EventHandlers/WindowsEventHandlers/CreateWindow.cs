/*
 * Handles a window request by loading a prefab named after the window type plus "Window" from
 * Resources, so LevelWin loads LevelWinWindow. The prefab is instantiated through Zenject's
 * instantiator, and the new object is handed to the request's callback.
 */
using UnityEngine;

using Zenject;

namespace EventHandlers.WindowsEventHandlers
{
	public class CreateWindow : IEventHandler<Events.WindowsEvents.WindowRequested>
	{
		private readonly IInstantiator _instantiator;

		public CreateWindow(IInstantiator instantiator)
		{
			_instantiator = instantiator;
		}

		public void Handle(Events.WindowsEvents.WindowRequested eventMessage)
		{
			string path = string.Format("{0}Window", eventMessage.WindowType);

			GameObject windowPrefab = Resources.Load(path, typeof(GameObject)) as GameObject;
			GameObject windowGO = _instantiator.InstantiatePrefab(true, windowPrefab);
			eventMessage.Callback(eventMessage.WindowType, windowGO);
		}
	}
}
