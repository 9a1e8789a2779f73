/*
 * Each frame, sets the attached camera's orthographic size from the screen resolution: 7 at
 * 2048x1536 or width 1366, 6 at width 1920, otherwise unchanged.
 */
using UnityEngine;

public class CameraCon : MonoBehaviour
{
    void Awake()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (Screen.width == 2048 && Screen.height == 1536)
        {
            GetComponent<Camera>().orthographicSize = 7;
        }
        else if (Screen.width == 1920)
        {
            GetComponent<Camera>().orthographicSize = 6;
        }
        else if (Screen.width == 1366)
        {
            GetComponent<Camera>().orthographicSize = 7;
        }
    }
}
