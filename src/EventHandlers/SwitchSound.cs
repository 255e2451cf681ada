/*
 * Flips the stored sound option and saves the options immediately, so each request inverts the
 * previous setting.
 */
namespace EventHandlers
{
    public class SwitchSound : IEventHandler<Events.SwitchSoundRequested>
    {
        public SwitchSound()
        {
        }

        public void Handle(Events.SwitchSoundRequested eventMessage)
        {
            UserDataHolder.Options.Sound = !UserDataHolder.Options.Sound;
            UserDataHolder.SaveOptions();
        }
    }
}
