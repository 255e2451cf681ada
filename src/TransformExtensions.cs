/*
 * Extension methods that pass a transform's current world or local position through
 * Vector3Extensions helpers and write the result back to the same space.
 */
using UnityEngine;

public static class TransformExtensions
{
    public static void SetZ(this Transform tf, float z)
    {
        tf.position = Vector3Extensions.SetZ(tf.position, z);
    }

    public static void SetXY(this Transform tf, Vector2 XY)
    {
        tf.position = Vector3Extensions.SetXY(tf.position, XY);
    }

    public static void SetLocalZ(this Transform tf, float z)
    {
        tf.localPosition = Vector3Extensions.SetZ(tf.localPosition, z);
    }

    public static void SetLocalXY(this Transform tf, Vector2 XY)
    {
        tf.localPosition = Vector3Extensions.SetXY(tf.localPosition, XY);
    }
}
