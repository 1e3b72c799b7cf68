using UnityEngine;

public static class Vector3Extensions
{
    /// <summary>
    /// The vector on the ground plane: y set to 0.
    /// </summary>
    public static Vector3 XZ(this Vector3 v)
    {
        return new Vector3(v.x, 0, v.z);
    }

    /// <summary>
    /// b's x and z at a's height.
    /// </summary>
    public static Vector3 Y(this Vector3 a, Vector3 b)
    {
        return new Vector3(b.x, a.y, b.z);
    }
}
