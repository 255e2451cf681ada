using UnityEngine;

/// <summary>
/// Vector3 is a struct, so each method returns a changed copy and leaves the original as it was.
/// </summary>
public static class Vector3Extensions
{
    public static Vector3 SetX(this Vector3 v, float x)
    {
        return new Vector3(x, v.y, v.z);
    }

    public static Vector3 SetY(this Vector3 v, float y)
    {
        return new Vector3(v.x, y, v.z);
    }

    public static Vector3 SetZ(this Vector3 v, float z)
    {
        return new Vector3(v.x, v.y, z);
    }

    public static Vector3 SetXY(this Vector3 v, Vector2 xy)
    {
        return new Vector3(xy.x, xy.y, v.z);
    }

    public static Vector3 AddX(this Vector3 v, float x)
    {
        return new Vector3(v.x + x, v.y, v.z);
    }

    public static Vector3 AddY(this Vector3 v, float y)
    {
        return new Vector3(v.x, v.y + y, v.z);
    }

    public static Vector3 AddZ(this Vector3 v, float z)
    {
        return new Vector3(v.x, v.y, v.z + z);
    }

    public static Vector3 AddXY(this Vector3 v, float x, float y)
    {
        return new Vector3(v.x + x, v.y + y, v.z);
    }

    /// <summary>
    /// Drops z.
    /// </summary>
    public static Vector2 ToV2(this Vector3 v)
    {
        return new Vector2(v.x, v.y);
    }
}
