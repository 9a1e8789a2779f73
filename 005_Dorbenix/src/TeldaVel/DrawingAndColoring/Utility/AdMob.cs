/*
 * Empty component with no behavior. DisallowMultipleComponent keeps it to one per GameObject.
 */
using UnityEngine;

namespace TeldaVel.DrawingAndColoring.Utility
{
    [DisallowMultipleComponent]
    public class AdMob : MonoBehaviour
    {

    }
}
