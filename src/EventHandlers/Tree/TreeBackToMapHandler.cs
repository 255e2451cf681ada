/*
 * Handles TreeBackToMap by loading the Map scene with a new MapParams; the event itself carries no
 * data.
 */
using Zenject;
using UnityEngine;

namespace EventHandlers.Tree
{
    public class TreeBackToMapHandler : IEventHandler<Events.Tree.TreeBackToMap>
    {
        [Inject]
        private readonly IScenesController _scenesController;

        public void Handle(Events.Tree.TreeBackToMap @event)
        {
            _scenesController.LoadScene(SceneId.Map, new MapParams());
        }
    }
}
