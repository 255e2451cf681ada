/*
 * Collects every message Unity logs and shows it in an on-screen window with type filters. Awake
 * hooks the static AddLog into Unity's threaded log callback, so records can arrive from any
 * thread. Each record goes into two static lists: log keeps everything, and allLogs is what OnGUI
 * draws and is swapped for a filtered copy when a filter button is pressed. While hidden, OnGUI
 * draws only a corner button; while shown, it draws a row of filter buttons and a scroll view of
 * the newest records. TLogRecord turns each Unity LogType plus a message prefix into the finer
 * TLogType that the filters use.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DebugWindow : MonoBehaviour
{
	public Texture2D Background;
    private int _buttonSize;

    private static DebugWindow _instance = null;

    private static Vector2 debugScrollPosition = Vector2.zero;
    /// <summary>
    /// -1 means no filter; otherwise this holds the int value of the TLogType being shown.
    /// </summary>
    private static int FilteredLogsType = -1;
    /// <summary>
    /// Guards both lists while AddLog runs on a logging thread.
    /// </summary>
    private static object lockObj = new object();
    /// <summary>
    /// Every record ever received; the filters always copy from this list.
    /// </summary>
    private static List<TLogRecord> log = new List<TLogRecord>();
    /// <summary>
    /// Records OnGUI draws. After a filter is chosen this is a filtered copy of log, yet AddLog
    /// still appends every new record to it, whatever its type.
    /// </summary>
    private static List<TLogRecord> allLogs = new List<TLogRecord>();
    private static bool isVisible = false;

    private static Application.LogCallback debugLogCallback;

    private void Awake()
    {
        // The delegate is kept in a static, so one delegate is created once and reused by every
        // later Awake.
        if (debugLogCallback == null)
        {
            debugLogCallback = AddLog;
        }
        Application.RegisterLogCallbackThreaded(debugLogCallback);
    }

    public static void AddLog(string condition, string stacktrace, LogType type)
    {
        System.DateTime time = System.DateTime.Now;
        // The record is built from the raw message before the time stamp is added, so TLogRecord's
        // Critical and Timeout prefix checks still see the start of the message.
        TLogRecord record = new TLogRecord(condition, stacktrace, type);
        // hh is the 12-hour clock with no AM/PM mark, so 14:05:09 shows as 02:05:09.
        record.condition = time.ToString("hh:mm:ss") + ": " + condition;
        // The same record object goes into both lists in one locked step.
        lock (lockObj)
        {
            allLogs.Add(record);
            log.Add(record);
        }
    }

    void Start()
    {
        if(Background == null)
            Background = new Texture2D(800, 600, TextureFormat.RGBA32, false);
        // Computed once, so nine buttons fit the screen width: 900 pixels gives 100-pixel squares,
        // and the eight buttons in the filter row then span x = 100 to 900.
        _buttonSize = Screen.width/9;
    }

    public static DebugWindow instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new DebugWindow();
            }
            return _instance;
        }
    }

    public void OnGUI()
    {
        if (!isVisible)
        {
            // While hidden, only this square in the top-right corner is drawn, and pressing it
            // opens the window.
            if (GUI.Button(new Rect(Screen.width - _buttonSize, 0, _buttonSize, _buttonSize), "log"))
            {
                if (isVisible)
                    HideWindow();
                else
                    ShowWindow();
            }
        }  

        if (!isVisible)
            return;

        // The panel is inset one button from the left and right and two buttons from the top, so
        // it sits under the filter row. Its height of Screen.height minus two buttons makes it end
        // at the screen's bottom edge.
        var windowRectangle = new Rect(_buttonSize, _buttonSize * 2, (Screen.width - _buttonSize * 2), (Screen.height - _buttonSize * 2));
        GUI.DrawTexture(windowRectangle, Background);
        GUI.Box(windowRectangle, string.Empty); //dummy box for not clicking behind window

        // Filter row at y = _buttonSize, with each button one size to the right of the last.
        int tempXCoord = _buttonSize;
        if (GUI.Button(new Rect(tempXCoord, _buttonSize, _buttonSize, _buttonSize), "Critical"))
        {
            OnPressCriticalFilterButton(null);
        }
        tempXCoord += _buttonSize;
        if (GUI.Button(new Rect(tempXCoord, _buttonSize, _buttonSize, _buttonSize), "Except"))
        {
            OnPressExceptionFilterButton(null);
        }
        tempXCoord += _buttonSize;
        if (GUI.Button(new Rect(tempXCoord, _buttonSize, _buttonSize, _buttonSize), "Timeout"))
        {
            OnPressTimeoutFilterButton(null);
        }
        tempXCoord += _buttonSize;
        if (GUI.Button(new Rect(tempXCoord, _buttonSize, _buttonSize, _buttonSize), "Error"))
        {
            OnPressErrorFilterButton(null);
        }
        tempXCoord += _buttonSize;
        if (GUI.Button(new Rect(tempXCoord, _buttonSize, _buttonSize, _buttonSize), "Warning"))
        {
            OnPressWarningFilterButton(null);
        }
        tempXCoord += _buttonSize;
        if (GUI.Button(new Rect(tempXCoord, _buttonSize, _buttonSize, _buttonSize), "Log"))
        {
            OnPressLogFilterButton(null);
        }
        tempXCoord += _buttonSize;
        if (GUI.Button(new Rect(tempXCoord, _buttonSize, _buttonSize, _buttonSize), "All"))
        {
            OnPressAllFilterButton(null);
        }
        tempXCoord += _buttonSize;
        if (GUI.Button(new Rect(tempXCoord, _buttonSize, _buttonSize, _buttonSize), "X"))
        {
            HideWindow();
        }
        // Uses the same rectangle as the drawn panel, so the list lies over the background and the
        // blocking box.
        GUILayout.BeginArea(new Rect(_buttonSize, _buttonSize*2, (Screen.width - _buttonSize*2), (Screen.height - _buttonSize*2)), string.Empty);
        debugScrollPosition = GUILayout.BeginScrollView(debugScrollPosition);

        // Indices come from allLogs and are applied to allLogs; the count check in SelectLogsAndWrite
        // skips any that allLogs doesn't have. Only the newest 501 are shown.
        int newestIndex = allLogs.Count - 1;
        // With 1000 records, newest is 999 and oldest is 499, giving 501 labels with the newest at
        // the top.
        int oldestIndex = (Mathf.Max(newestIndex - 500, 0));
        // WriteToConsole changes GUI.color for each label, so the previous color is restored
        // afterwards for the rest of the GUI.
        Color backColor = GUI.color;
        SelectLogsAndWrite(newestIndex, oldestIndex);
        GUI.color = backColor;
        GUILayout.EndScrollView();
        GUILayout.EndArea();
    }

    /// <summary>
    /// Walks indices from startPos down to endPos inclusive, so the list reads newest first. When a
    /// filter is active, the type test drops records that AddLog appended to the filtered copy
    /// after the filter was chosen.
    /// </summary>
    private static void SelectLogsAndWrite(int startPos, int endPos)
    {
        for (var i = startPos; i >= endPos; i--)
        {
            if (allLogs.Count > 0 && allLogs.Count > i)
            {
                if (FilteredLogsType == -1)
                {
                    WriteToConsole(i);
                }
                else
                {
                    if ((int)allLogs[i].logType != FilteredLogsType) continue;
                    WriteToConsole(i);
                }
            }
        }
    }

    private static void WriteToConsole(int logIndex)
    {
        GUI.color = TextColorBuyLogsType(allLogs[logIndex]);
        // Each label shows the time-stamped message, then the stack trace in braces with trailing
        // whitespace removed.
        GUILayout.Label(allLogs[logIndex].condition + " \n{" + allLogs[logIndex].stacktrace.TrimEnd() + "}");
    }

    /// <summary>
    /// Every non-null record gets white; green is returned only for null.
    /// </summary>
    private static Color TextColorBuyLogsType(TLogRecord tLogRecord)
    {
        var textColor = Color.green;
        if (tLogRecord == null) return textColor;
        switch (tLogRecord.logType)
        {
            case TLogType.Warning:
                textColor = Color.white;
                break;
            case TLogType.Error:
                textColor = Color.white;
                break;
            case TLogType.Critical:
                textColor = Color.white;
                break;
            case TLogType.Exception:
                textColor = Color.white;
                break;
            case TLogType.Log:
                textColor = Color.white;
                break;
            default:
                textColor = Color.white;
                break;
        }
        return textColor;
    }

    public void OnPressLogFilterButton(object control)
    {
        SelectLogsByFilter(TLogType.Log);
    }

    public void OnPressWarningFilterButton(object control)
    {
        SelectLogsByFilter(TLogType.Warning);
    }

    public void OnPressErrorFilterButton(object control)
    {
        SelectLogsByFilter(TLogType.Error);
    }

    public void OnPressExceptionFilterButton(object control)
    {
        SelectLogsByFilter(TLogType.Exception);
    }

    public void OnPressCriticalFilterButton(object control)
    {
        SelectLogsByFilter(TLogType.Critical);
    }

    public void OnPressTimeoutFilterButton(object control)
    {
        SelectLogsByFilter(TLogType.Timeout);
    }

    public void OnPressAllFilterButton(object control)
    {
        CancelFiltration();
    }

    /// <summary>
    /// Rebuilds allLogs from the full log instead of narrowing the current view, so pressing one
    /// filter after another still works.
    /// </summary>
    private void SelectLogsByFilter(TLogType type)
    {
        allLogs = log.Where(x => x.logType == type).ToList();
        FilteredLogsType = (int)type;
    }

    private void CancelFiltration()
    {
        // A separate list is needed: if allLogs and log were the same list, AddLog would add every
        // record to it twice.
        allLogs = log.Select(x => x).ToList();
        FilteredLogsType = -1;
    }

    public static void ShowWindow()
    {
        isVisible = true;
    }

    public static void HideWindow()
    {
        isVisible = false;
    }
}

/// <summary>
/// One captured log entry. logType is derived once at construction, while debugType keeps Unity's
/// own type.
/// </summary>
public class TLogRecord
{
    /// <summary>
    /// A message must start with one of these exact prefixes, including the space and colon, to be
    /// classed as Critical or Timeout.
    /// </summary>
    public static string criticalErrorMarker = "Critical : ";
    public static string timeoutErrorMarker = "Timeout : ";

    public TLogType logType;
    public string condition;
    public string stacktrace;
    public LogType debugType;
    public int count = 1;

    public TLogRecord(string condition, string stacktrace, LogType debugType)
    {
        logType = LogTypeToTLogType(debugType, condition);
        this.condition = condition;
        this.stacktrace = stacktrace;
        this.debugType = debugType;
    }

    public TLogRecord() { }

    /// <summary>
    /// Only Error messages are split by prefix: "Critical : …" becomes Critical and "Timeout : …"
    /// becomes Timeout, checked in that order. Any LogType not listed here maps to Critical.
    /// </summary>
    public static TLogType LogTypeToTLogType(LogType lt, string condition)
    {
        switch (lt)
        {
            case LogType.Assert:
                return TLogType.Assert;
            case LogType.Error:
                if (condition.StartsWith(criticalErrorMarker)) return TLogType.Critical;
                if (condition.StartsWith(timeoutErrorMarker)) return TLogType.Timeout;
                return TLogType.Error;
            case LogType.Exception:
                return TLogType.Exception;
            case LogType.Log:
                return TLogType.Log;
            case LogType.Warning:
                return TLogType.Warning;
            default:
                return TLogType.Critical;
        }
    }
}
