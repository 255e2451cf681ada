// The debug windows list's prefab: its frame and the button prefab it lays out, one per WindowType.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        const string WindowsShowListButton = "WindowsShowListButton";

        /// <summary>
        /// The list window's collider gives the frame the buttons are laid out in; the button prefab is
        /// a prefab of its own, with its collider, state controller, tk2d item and label.
        /// </summary>
        static void WindowsShowListPrefab(GameObject prefab)
        {
            prefab.AddComponent<BoxCollider>().size = new Vector3(1400, 900, 1);
            var window = prefab.GetComponent<WindowsShowListWindow>();
            Object.DestroyImmediate(window.WindowButtonPrefab);
            UnityEngine.Resources.Prefabs[WindowsShowListButton] =
                new[] { typeof(BoxCollider), typeof(UIStateController), typeof(tk2dUIItem), typeof(WindowsShowListItem) };
            window.WindowButtonPrefab = (GameObject)UnityEngine.Resources.Load(WindowsShowListButton);
            window.WindowButtonPrefab.GetComponent<BoxCollider>().size = new Vector3(280, 60, 1);
        }
    }
}
