/*
 * Fetches a device identifier through an Android Java plugin and falls back to
 * SystemInfo.deviceUniqueIdentifier. Init creates the plugin and passes it the names of a
 * receiving object and of GetIDCallback. Getidfv_gadid stores the caller's callback and asks the
 * plugin for the id, and GetIDCallback later forwards the answer to that stored callback.
 */
using System;
using UnityEngine;

public class DeviceIdBridge : MonoBehaviour
{
    private AndroidJavaObject _javaObject;
    private Action<string> _callback;

    public void Init()
    {
        try
        {
            _javaObject = new AndroidJavaObject("com.brileren.plugins.UnityIdBridge");
            _javaObject.Call("Init", new object[] { "DeviceIdBridge", "GetIDCallback" });
        }
        catch {}
    }

    public void Getidfv_gadid(Action<string> callback)
    {
        try
        {
            _callback = callback;
            _javaObject.Call("TakeId");
        }
        catch
        {
            if (callback != null)
                callback(SystemInfo.deviceUniqueIdentifier);
        }
    }

    public void GetIDCallback(string id)
    {
        if (_callback != null)
        {
            // A null or empty id from the plugin is replaced by the Unity device id.
            if (!string.IsNullOrEmpty(id))
            {
                _callback(id);
            }
            else
            {
                _callback(SystemInfo.deviceUniqueIdentifier);
            }
        }
    }

    public void Dispose()
    {
        if (_javaObject != null)
        {
            _javaObject.Dispose();
            _javaObject = null;
        }
    }

    public string GetAndroidID()
    {
        try
        {
            return _javaObject.Call<string>("GetAndroidID");
        }
        catch
        {
            return String.Empty;
        }
    }
}
