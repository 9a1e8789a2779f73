using UnityEngine;

/// <summary>
/// An extension to the Transform class. Setting the X coordinate directly.
/// </summary>
static class PPLExtensionMethods
{
    /// <summary>
    /// Set the X directly.
    /// </summary>
    /// <param name="trans">Trans.</param>
    /// <param name="x">The x coordinate.</param>
    public static void SetX(this Transform trans, float x)
    {
        // Replaces only x; y and z keep the current world position.
        trans.position = new Vector3(x, trans.position.y, trans.position.z);
    }

    /// <summary>
    /// Moves the transformed object.
    /// </summary>
    /// <param name="trans">Trans.</param>
    /// <param name="dx">Dx.</param>
    /// <param name="dy">Dy.</param>
    /// <param name="dz">Dz.</param>
    public static void MoveBy(this Transform trans, float dx = 0, float dy = 0, float dz = 0)
    {
        // Vector3 is a struct, so a copy is edited and written back; assigning trans.position.x
        // directly does not compile. This works in world space, not local space.
        var position = trans.position;
        position.x += dx;
        position.y += dy;
        position.z += dz;
        trans.position = position;
    }

    /// <summary>
    /// Moves the transformed object
    /// </summary>
    /// <param name="trans">Trans.</param>
    /// <param name="dv">Dv.</param>
    public static void MoveBy(this Transform trans, Vector3 dv)
    {
        var position = trans.position;
        position.x += dv.x;
        position.y += dv.y;
        position.z += dv.z;
        trans.position = position;
    }
    /// <summary>
    /// Moves the transformed object.
    /// </summary>
    /// <param name="trans">Trans.</param>
    /// <param name="dv">Dv.</param>
    public static void MoveBy(this Transform trans, Vector2 dv)
    {
        // The Vector2 overload leaves z unchanged.
        var position = trans.position;
        position.x += dv.x;
        position.y += dv.y;

        trans.position = position;
    }
}
