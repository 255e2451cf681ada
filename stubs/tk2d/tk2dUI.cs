// Stand-in for tk2d's UI (tk2dUIItem, tk2dUIToggleButton, tk2dUIMask, tk2dUITweenItem, tk2dUIManager): a UI item raises its events and sends its messages when the host or a test calls SimulateClick (or SimulateDown/SimulateRelease); nothing reads real input.
using System;
using UnityEngine;

namespace tk2dUI
{
    /// <summary>Stand-in for tk2d's UI event kinds (the namespace is named by the game's using lines).</summary>
    public enum tk2dUIEventType { Down, Up, Click, Release }
}

public class tk2dUIItem : MonoBehaviour
{
    // Object-typed so that scene blanks leave it empty.
    [SerializeField] UnityEngine.Object _sendMessageTarget;
    public string SendMessageOnDownMethodName = "";
    public string SendMessageOnUpMethodName = "";
    public string SendMessageOnClickMethodName = "";
    public string SendMessageOnReleaseMethodName = "";

    public event Action OnDown;
    public event Action OnUp;
    public event Action OnClick;
    public event Action OnRelease;
    public event Action<tk2dUIItem> OnDownUIItem;
    public event Action<tk2dUIItem> OnUpUIItem;
    public event Action<tk2dUIItem> OnClickUIItem;
    public event Action<tk2dUIItem> OnReleaseUIItem;

    bool m_pressed;

    public GameObject sendMessageTarget
    {
        get { return _sendMessageTarget as GameObject; }
        set { _sendMessageTarget = value; }
    }

    public bool IsPressed { get { return m_pressed; } }

    /// <summary>Stub-only: true when a press would reach this item (enabled, on an active object).</summary>
    public bool CanReceive { get { return enabled && gameObject != null && gameObject.activeInHierarchy; } }

    /// <summary>Press and release over the item: OnDown, OnUp, OnClick, OnRelease (each event, then its message).
    /// Does nothing when the item is disabled or inactive.</summary>
    public void SimulateClick()
    {
        if (!CanReceive) return;
        SimulateDown();
        Raise(OnUp, OnUpUIItem, SendMessageOnUpMethodName);
        Raise(OnClick, OnClickUIItem, SendMessageOnClickMethodName);
        SimulateRelease();
    }

    /// <summary>Stub-only: a press on the item (OnDown).</summary>
    public void SimulateDown()
    {
        if (!CanReceive) return;
        m_pressed = true;
        Raise(OnDown, OnDownUIItem, SendMessageOnDownMethodName);
    }

    /// <summary>Stub-only: the end of a press (OnRelease); let go over the item, the press is a click first
    /// (OnUp, OnClick).</summary>
    public void SimulateRelease(bool overItem = false)
    {
        if (!m_pressed) return;
        if (overItem)
        {
            Raise(OnUp, OnUpUIItem, SendMessageOnUpMethodName);
            Raise(OnClick, OnClickUIItem, SendMessageOnClickMethodName);
        }
        m_pressed = false;
        Raise(OnRelease, OnReleaseUIItem, SendMessageOnReleaseMethodName);
    }

    void Raise(Action plain, Action<tk2dUIItem> withItem, string message)
    {
        try
        {
            if (plain != null) plain();
            if (withItem != null) withItem(this);
        }
        catch (Exception e) { Debug.LogException(e, this); }
        GameObject target = sendMessageTarget;
        if (!string.IsNullOrEmpty(message) && target != null)
            target.SendMessage(message, this, SendMessageOptions.DontRequireReceiver);
    }

    void OnDisable() { m_pressed = false; }
}

public class tk2dUIToggleButton : MonoBehaviour { }

public class tk2dUIMask : MonoBehaviour { }

public class tk2dUITweenItem : MonoBehaviour { }

public class tk2dUIManager : MonoBehaviour
{
    static tk2dUIManager s_instance;

    public static tk2dUIManager Instance
    {
        get
        {
            if (!s_instance) s_instance = FindObjectOfType<tk2dUIManager>();
            return s_instance;
        }
    }

    /// <summary>The camera that shows the control: the nearest Camera up its hierarchy, else the main camera.</summary>
    public Camera GetUICameraForControl(GameObject go)
    {
        Camera cam = go == null ? null : go.GetComponentInParent<Camera>();
        return cam != null ? cam : Camera.main;
    }

    void Awake() { if (!s_instance) s_instance = this; }
}
