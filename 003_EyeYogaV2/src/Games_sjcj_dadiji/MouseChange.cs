/*
 * Swaps the cursor image on key presses: A shows cursorTexture1 and S shows cursorTexture2, each
 * time also making the cursor visible.
 */
using UnityEngine;

namespace Games_sjcj_dadiji
{
    public class MouseChange : MonoBehaviour
    {
        public Texture2D cursorTexture1;
        public Texture2D cursorTexture2;

        CursorMode cursorMode = CursorMode.Auto;

        /// <summary>
        /// Hotspot in texture pixels from the top-left; the same point is used for both textures.
        /// </summary>
        Vector2 hotSpot = new Vector2(500, 500);

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

            if (Input.GetKeyDown(KeyCode.A))
            {
                Cursor.visible = true;
                Cursor.SetCursor(cursorTexture1, hotSpot, cursorMode);

            }

            if (Input.GetKeyDown(KeyCode.S))
            {
                Cursor.visible = true;
                Cursor.SetCursor(cursorTexture2, hotSpot, cursorMode);

            }
        }
    }

}
