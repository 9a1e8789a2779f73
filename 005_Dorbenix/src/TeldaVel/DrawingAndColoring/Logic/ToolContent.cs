/*
 * Describes a drawing tool by its gradient, sprite and whether it applies colour, and plays a
 * scaling animation while the tool is selected.
 */
using UnityEngine;
using UnityEngine.UI;
namespace TeldaVel.DrawingAndColoring.Logic
{
    public class ToolContent : MonoBehaviour
    {
        public Gradient gradientColor;
        public Sprite sprite;
        public bool applyColor = true;
        public void EnableSelection()
        {
            this.GetComponent<Animator>().SetBool("RunScale", true);
        }

        public void DisableSelection()
        {
            this.GetComponent<Animator>().SetBool("RunScale", false);
        }

    }
}
