/*
 * Help window that shows the device id and app version, and can open a prefilled support email.
 * Initialize resolves the id per platform into a static field, then formats the localized help
 * text with the id and the "BundleVersion-BundleVersionCode" string. The report handler reuses
 * that id and builds a mailto URL whose subject and body are URL-escaped.
 */
using UnityEngine;
using Zenject;

namespace Windows
{
	public class HelpWindow : BaseWindow
	{
		public TextMeshController Info;

		[Inject]
		private DeviceIdBridge _idBridge;

		/// <summary>
		/// Static, so the id is shared by all instances and keeps its last value across openings;
		/// ReportButtonClick reads it too.
		/// </summary>
		private static string id;

		public override void Initialize(BaseWindowParams @params)
		{
			base.Initialize(@params);
			switch (Application.platform)
			{
			case RuntimePlatform.WindowsEditor:
			case RuntimePlatform.IPhonePlayer:
				id = SystemInfo.deviceUniqueIdentifier;
				break;
            case RuntimePlatform.Android:
                id = _idBridge.GetAndroidID();
				break;
			case RuntimePlatform.PS4:
			case RuntimePlatform.WSAPlayerX86:
			case RuntimePlatform.WSAPlayerX64:
			case RuntimePlatform.WSAPlayerARM:
			case RuntimePlatform.XboxOne:
			// On any unlisted platform, an exception is logged and id is not reassigned, so it
			// stays at its previous value or null.
			default:
				Debug.LogException(new System.Exception("HelpWindow: \"" + Application.platform + "\" is not supported"));
				break;
			}
			
			var bundleVersion = AndroidMobileApplication.Instance.BundleVersion;
			string version = string.Format("{0}-{1}", bundleVersion, AndroidMobileApplication.Instance.BundleVersionCode);
			// The localized template stores line breaks as a literal backslash-n, which is turned
			// into a real newline. Then {0} gets the id and {1} the version.
			string text =
				string.Format(
					LanguageController.GetText(LangElement.HelpWindow_TextAndroid).Replace("\\n", "\n"),
					id, version);
			Info.SetText(text);
		}

		public override void OnClose()
		{
			base.OnClose();
		}

		private void ReportButtonClick()
		{
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				_windowsController.OpenWindow(WindowType.NoConnection);
				return;
			}

			// The editor is treated like Android when choosing the support address.
			var isAndroid = Application.platform == RuntimePlatform.Android || Application.isEditor;
			var mailTo = isAndroid ? "android.support@support.example": "apple.support@support.example";
			if (string.IsNullOrEmpty(mailTo))
			{
				Debug.LogError("support email on exitst for this platform!");
				return;
			}

			string subject = "Merry Christmas";
			string version = string.Format("{0}-{1}", AndroidMobileApplication.Instance.BundleVersion, AndroidMobileApplication.Instance.BundleVersionCode);
			string body = string.Format("Id: {0}\nVersion: {1}\nDevice: {2}\n", id, version, SystemInfo.deviceModel);
			// Only Russian gets the Russian prompt; every other language gets the English one.
			body += LanguageController.GetCurrentLanguage() != LangType.RU ? "\nDescribe your problem: " : "\nОпишите вашу проблему: ";
			SendEmail(mailTo, subject, body);
		}

		private void SendEmail(string email, string subject, string body)
		{
			subject = MyEscapeURL(subject);
			body = MyEscapeURL(body);
			Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
		}

		private string MyEscapeURL(string url)
		{
			return WWW.EscapeURL(url).Replace("+", "%20");
		}
	}
}
