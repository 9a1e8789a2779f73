/*
 * Switches the Canvas on this object to world-space rendering when it starts.
 */
using UnityEngine;
namespace TeldaVel.DrawingAndColoring.Logic
{
    public class WorldSpaceRender : MonoBehaviour
    {
        void Start()
        {
           this.GetComponent<UnityEngine.Canvas>().renderMode = RenderMode.WorldSpace;
        }
        
    }
}
