// Stand-in for UnityEngine.Screen and SleepTimeout: a fixed, settable screen size.
namespace UnityEngine
{
    public static partial class Screen
    {
        /// <summary>
        /// Settable here; in Unity, width and height are read-only.
        /// </summary>
        public static int width { get; set; } = 1024;
        public static int height { get; set; } = 768;
        public static float dpi { get; set; } = 160f;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static bool fullScreen { get; set; } = true;
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
