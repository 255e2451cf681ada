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

		/// <summary>
		/// Shows lost-connection or failed-purchase text; any other type leaves both texts empty.
		/// </summary>
		public override void Initialize(BaseWindowParams @params)
		{
			string titleElement = string.Empty;
			string messageElement = string.Empty;
			// Most callers pass no params: that is the lost-connection window.
			switch(@params == null ? NoConnectionWindowType.NoConnection : (@params as NoConnectionWindowParams).Type) {
				case NoConnectionWindowType.NoConnection:
					titleElement = LanguageController.GetText(LangElement.NoConnectionWindow_Title);
					messageElement = LanguageController.GetText(LangElement.NoConnectionWindow_Text);
					break;
				case NoConnectionWindowType.PurchaseFailed:
					titleElement = LanguageController.GetText(LangElement.PurchaseFailedWindow_Title);
					messageElement = LanguageController.GetText(LangElement.PurchaseFailedWindow_Text);
					break;
			}
			Title.SetText(titleElement);
			Message.SetText(messageElement);
		}
	}
}
