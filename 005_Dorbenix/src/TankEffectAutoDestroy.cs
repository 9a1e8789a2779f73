/*
 * Destroys its own GameObject whenever AutoDestroy is called.
 */
using UnityEngine;

public class TankEffectAutoDestroy : MonoBehaviour
{
    public void AutoDestroy()
    {
        Destroy(gameObject);
    }
}
