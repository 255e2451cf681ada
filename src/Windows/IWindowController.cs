/*
 * Window contract: set up through Initialize and reported by IsInitialized, with show, instant
 * hide, focus, close and destroy calls and panel visibility flags.
 */
using UnityEngine;

namespace Windows
{
    public interface IWindowController
    {
        WindowType WindowType { get; }
        bool IsUserCanCloseWindow { get; }
        bool IsShowLivesPanelInGame { get; }
        bool IsShowCoinsPanelInGame { get; }
		bool IsInitialized { get; }
		void Initialize( BaseWindowParams @params );
        void OnClose();
        void OnFocus();
        void SetLocalPosition( Vector3 position );
        void Show( bool value );
        void HideInstantly();
        void Destroy();
	}
}
