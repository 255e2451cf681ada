/*
 * Forwards player milestones and social actions to the Facebook SDK as app events. Each method
 * logs one event and keeps no state.
 */
using System.Collections.Generic;
using Facebook.Unity;

/// <summary>
/// Reports the player's milestones, invites, requests and paid ads as Facebook app events.
/// </summary>
public class FBStatController : IFBStatController
{
    public void LogCompletedRegistrationEvent(SocialNetworkType socialNetworkType)
    {
        var parameters = new Dictionary<string, object>();
        // The network is recorded by its enum name, so renaming an enum member changes the logged
        // value.
        parameters[AppEventParameterName.RegistrationMethod] = socialNetworkType.ToString();
        // No value to sum is given here; the data travels only in the parameters dictionary.
        FB.LogAppEvent(AppEventName.CompletedRegistration, null, parameters);
    }

    public void LogInvite(int count)
    {
        // The count is the event's value to sum, so Facebook can total invites across events.
        FB.LogAppEvent("Invite", count);
    }

    public void LogRequest(int count)
    {
        FB.LogAppEvent("Request", count);
    }

    public void LogPaidAd()
    {
        FB.LogAppEvent("PaidAd");
    }

    public void LogAchievedLevelEvent(int level)
    {
        var parameters = new Dictionary<string, object>();
        parameters[AppEventParameterName.Level] = level;
        FB.LogAppEvent(AppEventName.AchievedLevel, null, parameters);
    }
}
