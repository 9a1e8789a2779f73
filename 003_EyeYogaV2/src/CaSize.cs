/*
 * Sets this camera's orthographic size from leavel (1, 2 or 3 give 200, 230 or 260), but only on
 * screens whose aspect ratio is closer to 16:9 than to 4:3.
 */
using EyeYogaV2.Engine;
using UnityEngine;

public class CaSize : MonoBehaviour
{

	public Vector3 t0;
	public Vector3 t1;
	public Vector3 t2;
	public Vector3 t3;

	public int leavel = 1;
	public Vector3[] ts = new Vector3[] { new Vector3(221, 348, 121), new Vector3(277, 348, 155), new Vector3(320, 348, 182) };

	// Use this for initialization
	void Start()
	{
        float cur = (float)Screen.width / (float)Screen.height;
		// The screen is classed by whichever ratio, 1.78 or 1.33, is nearer: at 1.5, 1.78−1.5 =
		// 0.28 exceeds 1.5−1.33 = 0.17, so the camera keeps its size.
		if(1.78f - cur > cur - 1.33f) {
			Debug.Log("4/3");
			return;
		}
        Camera camera = gameObject.GetComponent<Camera> ();
        // A leavel outside 1–3 leaves the size unchanged.
        if (leavel == 1)
        {
            camera.orthographicSize = 200;
        }
        if (leavel == 2)
        {
            camera.orthographicSize = 230;
        }
        if (leavel == 3)
        {
            camera.orthographicSize = 260;
        }
	}

    // Update is called once per frame
    void Update()
    {

    }
}
