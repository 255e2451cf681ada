// Stand-in for UnityEngine.Input: mouse and keys read from state that the host's commands and the tests set (stub-only SetMouse/PressMouse/ReleaseMouse/PressKey/ReleaseKey); Down/Up flags last one frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Input
    {
        static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>(), s_down = new HashSet<KeyCode>(), s_up = new HashSet<KeyCode>();
        static readonly HashSet<int> s_mouseHeld = new HashSet<int>(), s_mouseDown = new HashSet<int>(), s_mouseUp = new HashSet<int>();
        static Dictionary<string, KeyCode> s_names;

        public static Vector3 mousePosition { get; private set; }
        public static bool anyKey { get { return s_held.Count > 0 || s_mouseHeld.Count > 0; } }
        public static bool anyKeyDown { get { return s_down.Count > 0 || s_mouseDown.Count > 0; } }
        /// <summary>
        /// These are fixed values: a mouse is always present and the touch count is always zero,
        /// whereas Unity reports the real devices and touches.
        /// </summary>
        public static bool mousePresent { get { return true; } }
        public static int touchCount { get { return 0; } }

        public static bool GetMouseButton(int button) { return s_mouseHeld.Contains(button); }
        public static bool GetMouseButtonDown(int button) { return s_mouseDown.Contains(button); }
        public static bool GetMouseButtonUp(int button) { return s_mouseUp.Contains(button); }

        public static bool GetKey(KeyCode key) { return IsMouse(key) ? GetMouseButton(key - KeyCode.Mouse0) : s_held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return IsMouse(key) ? GetMouseButtonDown(key - KeyCode.Mouse0) : s_down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return IsMouse(key) ? GetMouseButtonUp(key - KeyCode.Mouse0) : s_up.Contains(key); }
        public static bool GetKey(string name) { return GetKey(Parse(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(Parse(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(Parse(name)); }

        // ---- stub-only controls ----
        public static void SetMouse(Vector3 position) { mousePosition = position; }
        public static void PressMouse(int button) { if (s_mouseHeld.Add(button)) s_mouseDown.Add(button); }
        public static void ReleaseMouse(int button) { if (s_mouseHeld.Remove(button)) s_mouseUp.Add(button); }
        public static void PressKey(KeyCode key) { if (s_held.Add(key)) s_down.Add(key); }
        public static void ReleaseKey(KeyCode key) { if (s_held.Remove(key)) s_up.Add(key); }

        internal static void EndFrame()
        {
            s_down.Clear(); s_up.Clear();
            s_mouseDown.Clear(); s_mouseUp.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            s_held.Clear(); s_mouseHeld.Clear();
            mousePosition = Vector3.zero;
        }

        static bool IsMouse(KeyCode k) { return k >= KeyCode.Mouse0 && k <= KeyCode.Mouse6; }

        static KeyCode Parse(string name)
        {
            if (s_names == null)
            {
                s_names = new Dictionary<string, KeyCode>();
                foreach (string n in Enum.GetNames(typeof(KeyCode))) s_names[n.ToLowerInvariant()] = (KeyCode)Enum.Parse(typeof(KeyCode), n);
                for (int i = 0; i <= 9; i++)
                {
                    s_names[i.ToString()] = KeyCode.Alpha0 + i;
                    s_names["[" + i + "]"] = KeyCode.Keypad0 + i;
                }
                s_names["up"] = KeyCode.UpArrow; s_names["down"] = KeyCode.DownArrow;
                s_names["left"] = KeyCode.LeftArrow; s_names["right"] = KeyCode.RightArrow;
                s_names["enter"] = KeyCode.KeypadEnter; s_names["leftctrl"] = KeyCode.LeftControl; s_names["rightctrl"] = KeyCode.RightControl;
                s_names["leftcmd"] = KeyCode.LeftCommand; s_names["rightcmd"] = KeyCode.RightCommand;
            }
            KeyCode code;
            if (name != null && s_names.TryGetValue(name.Replace(" ", "").ToLowerInvariant(), out code)) return code;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }
    }
}
