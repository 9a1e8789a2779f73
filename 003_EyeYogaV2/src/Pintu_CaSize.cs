/*
 * At start, sets the orthographic size of BVController.CurrentCamera from the exact screen
 * resolution: 5.4 for 1366x768, 1920x1080 or 1920x1200, and 6 for 2048x1536; with no camera it
 * does nothing.
 */
using UnityEngine;

public class Pintu_CaSize : MonoBehaviour
{
  
    void Start()
    {
        Camera camera = BVController.CurrentCamera;
        if (camera == null)
        {
            return;
        }
        if (Screen.width == 1366 && Screen.height == 768)
        {
            camera.orthographicSize = 5.4f;
        }
        else if (Screen.width == 1920 && Screen.height == 1080)
        {
            camera.orthographicSize = 5.4f;
        }
        else if (Screen.width == 1920 && Screen.height == 1200)
		{
			camera.orthographicSize = 5.4f;
		}else if(Screen.width == 2048 && Screen.height == 1536){
			camera.orthographicSize = 6f;
		}else if(Screen.width > 3800 ){
			Debug.Log("....3800....");
			camera.orthographicSize = 5.12f;
		}
    }
}
