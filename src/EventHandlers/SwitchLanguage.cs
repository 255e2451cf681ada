/*
 * Applies a requested language by passing it to the static LanguageController.ChangeLanguage.
 */
namespace EventHandlers
{
    public class SwitchLanguage : IEventHandler<Events.SwitchLanguageRequested>
    {
        public SwitchLanguage()
        {
        }

        public void Handle(Events.SwitchLanguageRequested eventMessage)
        {
            LanguageController.ChangeLanguage(eventMessage.Language);
        }
    }
}
