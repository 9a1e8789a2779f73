using UnityEngine;
namespace TeldaVel.DrawingAndColoring.Logic
{
    /// <summary>
    /// The drawing contents of one shape of an area.
    /// </summary>
    public class DrawingContents : MonoBehaviour
    {
    }
}
