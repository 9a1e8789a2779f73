/*
 * Holds a brush thickness attached to a UI image and shows selection by dimming that image to half
 * alpha, restoring full alpha when deselected.
 */
using UnityEngine;
using UnityEngine.UI;
namespace TeldaVel.DrawingAndColoring.Logic
{
    [DisallowMultipleComponent]

    public class ThicknessSize : MonoBehaviour
    {
        /// <summary>
        /// The inspector limits the thickness to the range 0.025 to 5.
        /// </summary>
        [Range(0.025f, 5)]
        public float value = 0.025f;
        public void EnableSelection()
        {
            Color xnew = this.GetComponent<UnityEngine.UI.Image>().color;
            xnew.a = 0.5f;
            this.GetComponent<UnityEngine.UI.Image>().color = xnew;
        }

        public void DisableSelection()
        {
            Color xnew = this.GetComponent<UnityEngine.UI.Image>().color;
            xnew.a = 1f;
            this.GetComponent<UnityEngine.UI.Image>().color = xnew;
        }

    }
}
