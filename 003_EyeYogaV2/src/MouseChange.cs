/*
 * Swaps the cursor image on key presses. A shows cursorTexture1 and S shows cursorTexture2, and
 * both make the cursor visible and use the same hotspot.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MouseChange : MonoBehaviour {

    /// <summary>
    /// The hotspot is an offset from the texture's top-left corner, so 500,500 puts the click point
    /// 500 pixels right and 500 pixels down.
    /// </summary>
    private Vector2 hotSpot = new Vector2(500, 500);
    /// <summary>
    /// Never assigned, so it keeps the enum default, CursorMode.Auto.
    /// </summary>
    private CursorMode cursorMode;

    public Texture2D cursorTexture1;
    public Texture2D cursorTexture2;



    // Use this for initialization
    void Start () {
	}

   
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.A))
        {
            Cursor.visible = true;
            Cursor.SetCursor(cursorTexture1, hotSpot, cursorMode);
        }
        

        if(Input.GetKeyDown(KeyCode.S))
        {
            Cursor.visible = true;
            Cursor.SetCursor(cursorTexture2, hotSpot, cursorMode);
        }
      
	}

    private void OnDestroy()
    {
    }
}
