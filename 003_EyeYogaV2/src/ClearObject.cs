/*
 * Destroys all direct children of a transform, or one object, through Unity's deferred
 * Object.Destroy.
 */
using UnityEngine;

public class ClearObject : MonoBehaviour
{
    public static void ClearAll(Transform _transform)
    {
        foreach (Transform item in _transform)
        {
            Object.Destroy(item.gameObject);
        }
    }

    public static void Destroy(GameObject game)
    {
        Object.Destroy(game);
    }
}
