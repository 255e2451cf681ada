// Stand-in for UnityEngine.SystemInfo and DeviceType: a fixed description of this machine (settable for tests); the device id is stable per machine.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }

    public static partial class SystemInfo
    {
        static string s_id;

        /// <summary>A hex hash of the machine and user names unless set.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (s_id == null)
                {
                    byte[] h = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                    s_id = Convert.ToHexString(h).ToLowerInvariant();
                }
                return s_id;
            }
            set { s_id = value; }
        }
        public static string deviceModel { get; set; } = "PC";
        public static string deviceName { get; set; } = Environment.MachineName;
        public static DeviceType deviceType { get; set; } = DeviceType.Desktop;
        public static string operatingSystem { get; set; } = "Linux " + Environment.OSVersion.Version + " 64bit";
        public static int systemMemorySize { get; set; } = 4096;
        public static int graphicsMemorySize { get; set; } = 1024;
        public static int processorCount { get; set; } = Environment.ProcessorCount;
        public static string processorType { get; set; } = "x86_64";
        public static string graphicsDeviceName { get; set; } = "Null Device";
        public static bool supportsVibration { get { return false; } }
    }

    /// <summary>Stand-in for UnityEngine.Handheld: nothing vibrates or plays.</summary>
    public static partial class Handheld
    {
        public static void Vibrate() { }
        public static void PlayFullScreenMovie(string path) { }
    }
}
