/*
 * Reads device memory figures by calling static methods of a native Java helper class through
 * AndroidJavaClass, which only works on Android players. Each getter opens its own class handle,
 * makes one CallStatic and disposes the handle at the end of the using block, so the calls share
 * no state. Five getters return long values and two return doubles taken from memory info.
 */
using UnityEngine;

public static class DeviceMemoryController
{
    public static long GetFreeMemory()
    {
        // Disposing the handle releases the JNI reference that AndroidJavaClass holds.
        using (AndroidJavaClass deviceMemoryUsage = new AndroidJavaClass("com.mitaro.devicememoryusage.DeviceMemoryUsage"))
        {
            return deviceMemoryUsage.CallStatic<long>("GetFreeMemory");
        }
    }

    public static long GetTotalMemory()
    {
        using (AndroidJavaClass deviceMemoryUsage = new AndroidJavaClass("com.mitaro.devicememoryusage.DeviceMemoryUsage"))
        {
            return deviceMemoryUsage.CallStatic<long>("GetTotalMemory");
        }
    }

    public static long GetUsedMemory()
    {
        using (AndroidJavaClass deviceMemoryUsage = new AndroidJavaClass("com.mitaro.devicememoryusage.DeviceMemoryUsage"))
        {
            return deviceMemoryUsage.CallStatic<long>("GetUsedMemory");
        }
    }

    public static long GetMaxMemory()
    {
        using (AndroidJavaClass deviceMemoryUsage = new AndroidJavaClass("com.mitaro.devicememoryusage.DeviceMemoryUsage"))
        {
            return deviceMemoryUsage.CallStatic<long>("GetMaxMemory");
        }
    }

    public static long GetTotalFreeMemory()
    {
        using (AndroidJavaClass deviceMemoryUsage = new AndroidJavaClass("com.mitaro.devicememoryusage.DeviceMemoryUsage"))
        {
            return deviceMemoryUsage.CallStatic<long>("GetTotalFreeMemory");
        }
    }

    /// <summary>
    /// The double-valued getters return the helper's result with no conversion here.
    /// </summary>
    public static double GetFreeMemoryFromMemoryInfo()
    {
        using (AndroidJavaClass deviceMemoryUsage = new AndroidJavaClass("com.mitaro.devicememoryusage.DeviceMemoryUsage"))
        {
            return deviceMemoryUsage.CallStatic<double>("GetFreeMemoryFromMemoryInfo");
        }
    }

    public static double GetAvailableMemoryFromMemoryInfo()
    {
        using (AndroidJavaClass deviceMemoryUsage = new AndroidJavaClass("com.mitaro.devicememoryusage.DeviceMemoryUsage"))
        {
            return deviceMemoryUsage.CallStatic<double>("GetAvailableMemoryFromMemoryInfo");
        }
    }
}
