/*
 * Maps the running Unity platform to the folder name used for asset bundles, and returns null for
 * platforms that have no mapping.
 */
using UnityEngine;

namespace AssetBundles
{
	public class Utility
	{
		public static string GetPlatformName()
		{
			return GetPlatformForAssetBundles(Application.platform);
		}

        /// <summary>
        /// Both web player runtimes map to "WebPlayer". The null from the default case is passed on
        /// unchanged to callers of GetPlatformName.
        /// </summary>
        private static string GetPlatformForAssetBundles(RuntimePlatform platform)
		{
			switch (platform)
			{
			case RuntimePlatform.Android:
				return "Android";
			case RuntimePlatform.IPhonePlayer:
				return "iOS";
			case RuntimePlatform.WebGLPlayer:
				return "WebGL";
			case RuntimePlatform.WindowsWebPlayer:
			case RuntimePlatform.OSXWebPlayer:
				return "WebPlayer";
			case RuntimePlatform.WindowsPlayer:
				return "Windows";
			case RuntimePlatform.OSXPlayer:
				return "OSX";
			default:
				return null;
			}
        }
	}
}
