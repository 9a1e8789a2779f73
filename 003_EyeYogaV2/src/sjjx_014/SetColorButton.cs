/*
 * Button handler that passes its Inspector color to the assigned DrawingCanvas. When no canvas is
 * set, it logs an error against this object instead.
 */
using UnityEngine;
using UnityEngine.UI;

namespace sjjx_014
{
    public class SetColorButton : MonoBehaviour
    {
        public Color color;
        public DrawingCanvas drawingCanvas;

        public void OnClick()
        {
            if (drawingCanvas == null)
            {
                Debug.LogError("No DrawingCanvas assigned to button", gameObject);
                return;
            }

            drawingCanvas.SetColor(color);
        }

    }
}
