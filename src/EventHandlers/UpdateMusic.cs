/*
 * On every scene change, asks the music controller to update its audio clip. The event's contents
 * are not read.
 */
namespace EventHandlers
{
    public class UpdateMusic : IEventHandler<Events.SceneChanged>
    {
        public IMusicController _musicController;

        public UpdateMusic(IMusicController musicController)
        {
            _musicController = musicController;
        }

        public void Handle(Events.SceneChanged eventMessage)
        {
            _musicController.UpdateAudioClip();
        }
    }
}
