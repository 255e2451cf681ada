/*
 * Message requesting a switch to the given lives mode, which is fixed when the message is
 * constructed.
 */
namespace Events.GameEvents
{
    public class RequestSwitchLivesMode
    {
        #region Variables

        public LivesMode Mode
        {
            get;
            private set;
        }

        #endregion

        public RequestSwitchLivesMode(LivesMode mode)
        {
            Mode = mode;
        }
    }
}
