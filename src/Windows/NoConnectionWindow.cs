/*
 * The no-connection dialog fills its title and text from the params type: null params give the
 * lost-connection pair, and PurchaseFailed gives the purchase pair. Any other value leaves both
 * texts empty. Non-null params must be NoConnectionWindowParams, because the `as` cast would
 * otherwise yield null and reading Type would throw.
 */
using UnityEngine;
using Core;

namespace Windows
{
    public class NoConnectionWindow : BaseWindow
	{
		[SerializeField]
		private TextMeshController Title;
		[SerializeField]
		private TextMeshController Message;

		public override void Initialize(BaseWindowParams @params)
		{
			string title = string.Empty;
			string message = string.Empty;
			// Most callers pass no params: that is the lost-connection window.
			switch(@params == null ? NoConnectionWindowType.NoConnection : (@params as NoConnectionWindowParams).Type) {
				case NoConnectionWindowType.NoConnection:
					title = LanguageController.GetText(LangElement.NoConnectionWindow_Title);
					message = LanguageController.GetText(LangElement.NoConnectionWindow_Text);
					break;
				case NoConnectionWindowType.PurchaseFailed:
					title = LanguageController.GetText(LangElement.PurchaseFailedWindow_Title);
					message = LanguageController.GetText(LangElement.PurchaseFailedWindow_Text);
					break;
			}
			Title.SetText(title);
			Message.SetText(message);
		}
	}
}
