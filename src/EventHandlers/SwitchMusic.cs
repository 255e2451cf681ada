/*
 * Handles a music switch request by calling SwitchMusic on the injected music controller. The
 * event's contents are not read.
 */
namespace EventHandlers
{
    public class SwitchMusic : IEventHandler<Events.SwitchMusicRequested>
    {
        private readonly IMusicController _musicController;

        public SwitchMusic(IMusicController musicController)
        {
            _musicController = musicController;
        }

        public void Handle(Events.SwitchMusicRequested eventMessage)
        {
            _musicController.SwitchMusic();
        }
    }
}
