using System.Collections.Generic;

/// <summary>
/// An invite that also keeps a count per friend uid; the VK invite dialog sets 1 for each friend
/// it could not invite.
/// </summary>
public class PushNotificationsInvite : InviteData
{
    public Dictionary<string, int> Wins;

    public PushNotificationsInvite(string message, string link) : base(message, link)
    {
        Wins = new Dictionary<string, int>();
    }
}
