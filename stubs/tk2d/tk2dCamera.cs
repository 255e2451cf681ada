// Stand-in for tk2d's camera (tk2dCamera): Instance and ScreenExtents (the visible area, one unit per screen pixel, centered); nothing is drawn.
using UnityEngine;

namespace tk2dRuntime.TileMap
{
    /// <summary>Stand-in for tk2d's tile map build flags (the namespace is named by the game's using lines).</summary>
    public enum BuildFlags { Default = 0, EditMode = 1, ForceBuild = 2 }
}

[RequireComponent(typeof(Camera))]
public class tk2dCamera : MonoBehaviour
{
    static tk2dCamera s_instance;

    public static tk2dCamera Instance
    {
        get
        {
            if (!s_instance) s_instance = FindObjectOfType<tk2dCamera>();
            return s_instance;
        }
    }

    public Camera ScreenCamera { get { return GetComponent<Camera>(); } }

    /// <summary>The visible area in world units (one per screen pixel), centered on the origin.</summary>
    public Rect ScreenExtents
    {
        get
        {
            float w = Screen.width, h = Screen.height;
            return new Rect(-w * 0.5f, -h * 0.5f, w, h);
        }
    }

    void Awake() { if (!s_instance) s_instance = this; }
}
