/*
 * Base for windows that hand the player to a social overlay. It tracks focus state so the window
 * can finish its indication either when the social call completes or when the app regains focus
 * after losing it during the overlay. Subclasses draw the indication through two empty virtual
 * hooks.
 */
using Zenject;

namespace Windows
{
    public class SocialActivityWindow : BaseWindow
    {
        [Inject]
        protected ISocialController _socialController;

        protected FocusState _focusState;

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
        }

        #region CALLBACKS

        /// <summary>
        /// For example, HandleFocus() sets OverlayCalled, and losing focus moves it to
        /// MimimizedDuringOverlay. Regaining focus then re-enables closing and finishes with result
        /// false. Focus changes in any other state are ignored.
        /// </summary>
        private void OnApplicationFocus(bool focus)
        {
            if (!focus)
            {
                if (_focusState == FocusState.OverlayCalled)
                {
                    _focusState = FocusState.MimimizedDuringOverlay;
                }
            }
            else
            {
                if (_focusState == FocusState.MimimizedDuringOverlay)
                {
                    _isUserCanCloseWindow = true;
                    HandleFocus(true);
                    _focusState = FocusState.doesntmatter;
                }
            }
        }

        #endregion

        #region PRIVATE METHODS

        /// <summary>
        /// Without arguments it starts an overlay: state OverlayCalled, indication on, closing
        /// blocked. With true it ends one, allowing closing and passing result to the indication.
        /// </summary>
        protected void HandleFocus(bool onFinishedOrUnpause = false, bool result = false)
        {
            if (!onFinishedOrUnpause)
            {
                _focusState = FocusState.OverlayCalled;
                IndicationStart();
                _isUserCanCloseWindow = false;
            }
            else
            {
                _isUserCanCloseWindow = true;
                IndicationFinish(result);
                _focusState = FocusState.doesntmatter;
            }
        }

        /// <summary>
        /// Empty by default; subclasses override these two hooks to show progress and its outcome.
        /// </summary>
        protected virtual void IndicationStart()
        {
        }

        protected virtual void IndicationFinish(bool isSuccess)
        {
        }

        #endregion
    }
}
