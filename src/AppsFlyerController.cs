/*
 * Offers an IInitializable hook and a SendEvent method, which ApplicationController calls with
 * "run" at startup.
 */
using UnityEngine;
using Zenject;

public class AppsFlyerController : IInitializable
{
    private const string DEV_KEY = "YOUR_APPSFLYER_DEV_KEY";
    private const string APP_ID = "YOUR_APP_ID";

    public AppsFlyerController()
    {
    }

    public void Initialize()
    {
    }

    public void SendEvent(string eventName)
    {
    }
}
