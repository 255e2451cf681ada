/*
 * Language picker whose Russian and English handlers each publish a SwitchLanguageRequested event
 * for their language and then close this window.
 */
namespace Windows
{
	public class LanguageWindow : BaseWindow
	{
		public override void Initialize(BaseWindowParams @params)
		{
			base.Initialize(@params);
		}

		public override void OnClose()
		{
			base.OnClose();
		}

		private void RussianButtonClick()
		{
			EventPublisher.Publish(new Events.SwitchLanguageRequested(LangType.RU));
			_windowsController.CloseWindow(WindowType.Language, true);
		}

		private void EnglishButtonClick()
		{
			EventPublisher.Publish(new Events.SwitchLanguageRequested(LangType.EN));
			_windowsController.CloseWindow(WindowType.Language, true);
		}
	}
}
