/*
 * Opens the invite window with the event's callback and reason passed through unchanged. The
 * callback may be null, and the reason falls back to Popup through the event's constructor.
 */
using Windows;

namespace EventHandlers
{
    public class OpenInviteFriendsWindow : IEventHandler<Events.InviteFriendsWindowRequested>
    {
        private readonly IWindowsController _windowsController;

        public OpenInviteFriendsWindow(IWindowsController windowsController)
        {
            _windowsController = windowsController;
        }

        public void Handle(Events.InviteFriendsWindowRequested eventMessage)
        {
            _windowsController.OpenWindow(WindowType.Invite, new InviteWindowParams(eventMessage.Callback, eventMessage.Reason));
        }
    }
}
