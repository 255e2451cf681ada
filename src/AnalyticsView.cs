/*
 * A MonoBehaviour whose inspector values hold analytics settings: the replay reason, per-platform
 * app ids, bundle versions, sandbox and test flags, and Adjust tokens.
 */
using UnityEngine;

public class AnalyticsView : MonoBehaviour
{
    public FieldReplayReason FReplayReason;
    public string AndroidAppId;
    public string IOSAppId;
    public string BundleVersion;
    public string BundleVersionCode;
    public bool IsSandbox;
    public bool IsTest;
    
    #region Adjust
    public string AdjustAndroidToken;
    public string AdjsutIosToken;
    #endregion
}
