/*
 * Button handler that asks the assigned DrawingCanvas to toggle this texture as a sticker. When no
 * canvas is set, it logs an error against this object instead.
 */
using UnityEngine;
using UnityEngine.UI;

namespace sjjx_014
{
    public class SetSticker : MonoBehaviour
    {
        public Texture2D texture;
        public DrawingCanvas drawingCanvas;

        public void OnClick()
        {
            if (drawingCanvas == null)
            {
                Debug.LogError("No DrawingCanvas assigned to button", gameObject);
                return;
            }

            drawingCanvas.ToggleSticker(texture);
        }
    }
}
