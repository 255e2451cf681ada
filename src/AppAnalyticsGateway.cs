using System.Collections.Generic;

/// <summary>
/// Static access for windows to events built by AnalyticsController; each call forwards to the
/// controller's Instance.
/// </summary>
public static class AppAnalyticsGateway
{
    public static void SendWinGameEvent(List<LevelTarget> targets)
    {
        AnalyticsController.Instance.SendWinGameEvent(targets);
    }

    public static void SendBoastOfVictoryWallPostEvent()
    {
        AnalyticsController.Instance.SendBoastOfVictoryWallPostEvent();
    }
}
