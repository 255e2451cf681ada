/*
 * Shows a countdown for the current discount packet and keeps it up to date until the offer runs
 * out. Initialize picks the packet to time from the user's actions data and starts a coroutine
 * that re-reads the remaining-time text once per second. When that text reaches all zeros, the
 * window asks the windows controller to close itself. Closing the window always opens the Bank
 * window before the base close runs.
 */
using System.Collections;
using Zenject;

namespace Windows
{
	public class DiscountInfoWindow : BaseWindow
	{
		[Inject]
		private IAnalyticsController _analyticsController;

		public TextMeshController Timer;

		private ActionsData _actionsData;
		
		private int _packetIndex;

		private DiscountInfoWindowParams _params;

		public override void Initialize(BaseWindowParams @params)
		{
			base.Initialize(@params);
			_params = @params as DiscountInfoWindowParams;

			_actionsData = UserDataHolder.GetActionsData();

			StartCoroutine(AutoRefreshTimer());

		    // Packet 2 is the fallback. The later checks overwrite the earlier ones, so if both 3
		    // and 4 are allowed, packet 4 wins.
		    _packetIndex = 2;

		    if (_actionsData.CanShowPacketAction(3))
		    {
                _packetIndex = 3;
		    }
            if (_actionsData.CanShowPacketAction(4))
            {
                _packetIndex = 4;
            }

            Timer.SetText(_actionsData.GetTimeTextForPackage(_packetIndex));
        }

		private IEnumerator AutoRefreshTimer()
		{
			while (true)
			{
                Timer.Text = _actionsData.GetTimeTextForPackage(_packetIndex);
                Timer.Commit();

				// The close is triggered by comparing the formatted text, not a numeric time, so
				// it depends on the exact "00:00:00" format.
				if (Timer.Text == "00:00:00")
				{
					_windowsController.CloseWindow(WindowType);
				}

				yield return new UnityEngine.WaitForSeconds(1f);
			}
		}

		public override void OnClose()
		{
            // The Bank window is opened before base.OnClose, whatever caused the close, including
            // the timer expiring.
            _windowsController.OpenWindow(WindowType.Bank);
			base.OnClose();
		}
	}
}
