using System;
using UnityEngine;
using AppMetricaPlugin;

public class MelraTor
{
    /// <summary>
    /// Reports the event. Include file name and method name. 
    /// </summary>
    public static void ReportEvent(ReportLevel level, string msg, bool isStackNeeded = true)
    {
        // The stack trace comes from a fresh Exception that was never thrown, so it is empty on
        // most runtimes.
        AppMetrica.Instance.ReportEvent(level.ToString() + ":\n" + msg + (!isStackNeeded ? string.Empty : ("\n\n" + new Exception().StackTrace)));
    }

    /// <summary>
    /// Reports the error. Include file name and method name. 
    /// </summary>
    public static void ReportError(ReportLevel level, string msg, bool isStackNeeded = true)
    {
        // The level name is used both as the error group name and as the first line of the
        // message.
        AppMetrica.Instance.ReportError(level.ToString(), level.ToString() + ":\n" + msg + (!isStackNeeded ? string.Empty : ("\n\n" + new Exception().StackTrace)));
    }
}
