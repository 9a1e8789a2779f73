/*
 * Switches the system cursor between two eraser images, a pen image and the default cursor, for
 * calls from UI events.
 */
using UnityEngine;
using UnityEngine.UI;

namespace sjjx_014
{
    public class ChangeMouse : MonoBehaviour
    {
        /// <summary>
        /// 自定义鼠标
        /// </summary>
        public Texture2D Picture_Eraser1;
        public Texture2D Picture_Eraser2;
        public Texture2D Picture_Pen;
        private Texture2D None;


        /// <summary>
        /// 更换橡皮擦鼠标
        /// </summary>
        public void ChangeEraserPicture1()
        {
            // The hotspot (64, 64) is the click point, in texture pixels from the top-left.
            Cursor.SetCursor(Picture_Eraser1, new Vector2(64, 64), CursorMode.Auto);
        }
        public void ChangeEraserPicture2()
        {
            Cursor.SetCursor(Picture_Eraser2, new Vector2(64, 64), CursorMode.Auto);
        }


        /// <summary>
        /// 更换铅笔鼠标
        /// </summary>
        public void ChangePenPicture()
        {
            // For the pen the hotspot is (0, 128): the left edge, 128 pixels down.
            Cursor.SetCursor(Picture_Pen, new Vector2(0, 128), CursorMode.Auto);
        }

        public void InitMouse()
        {
            // None is never assigned, so a null texture is passed, which restores the default
            // cursor.
            Cursor.SetCursor(None, new Vector2(0, 0), CursorMode.Auto);
        }
    }
}
