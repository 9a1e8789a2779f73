/*
 * Sets the attached camera's orthographic size to 15.2 on screens at most 1400 pixels wide,
 * checked on Awake and again every frame.
 */
using UnityEngine;

public class Camera_tss_elus : MonoBehaviour {

	// Update is called once per frame
	void Update () {
        if (Screen.width <= 1400)
        {GetComponent<Camera>().orthographicSize = 15.2f;
        }
        
	}

    void Awake()
    { 
        if (Screen.width <= 1400)
        {
            GetComponent<Camera>().orthographicSize = 15.2f;
        }
    }
}
