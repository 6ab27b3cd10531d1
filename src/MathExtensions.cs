// The game's math helpers.
using UnityEngine;

public static class MathExtensions
{
    /// <summary>
    /// The point on the ground plane: (x, z).
    /// </summary>
    public static Vector2 ToXZVector2(this Vector3 v)
    {
        return new Vector2(v.x, v.z);
    }
}
