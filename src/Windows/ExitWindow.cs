/*
 * Exit confirmation window whose quit handler logs an analytics event and then quits the
 * application.
 */
using UnityEngine;
using Zenject;

namespace Windows
{
	public class ExitWindow : BaseWindow
	{
		[Inject]
		private IAnalyticsController _analyticsController;

		public override void Initialize(BaseWindowParams @params)
		{
			base.Initialize(@params);
		}

		public override void OnClose()
		{
			base.OnClose();
		}

		private void QuitButtonClick()
		{
			// The event is sent first because Application.Quit ends the player right after.
			_analyticsController.SendCloseAppNavigationEvent();
			Application.Quit();
		}

	}
}
