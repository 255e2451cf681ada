/*
 * Scene references and inspector values read by WindowsController: dimming background, window
 * start position, lock collider and per-type priorities with their default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WindowsView : MonoBehaviour
{
    [Serializable]
    public class WindowPriorityData
    {
        public WindowType WindowType;
        public int Priority;
    }
    
    public Renderer Background;
    public float BackgroundFadeSpeed;
    public Vector3 InitWindowPosition;
    public GameObject LockWindowCollider;

    public List<WindowPriorityData> WindowsPriority = new List<WindowPriorityData>();
    public int DefaultWindowPriority;
}
