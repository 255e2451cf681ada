/*
 * After a social login finishes, calls OkQuestsCheck only when the login response's network type
 * is OK; other networks are ignored.
 */
using UnityEngine;
using Events;

namespace EventHandlers.Tree
{
    public class OkQuestsCheckHandler : IEventHandler<SocialLoginFinished>
    {
        [Zenject.Inject]
        TreeData.ITree17DataController _dataController;
        public void Handle(SocialLoginFinished @event)
        {
            if (@event.LoginResponse.Type == SocialNetworkType.OK) {
                _dataController.OkQuestsCheck();
            }
        }
    }
}
