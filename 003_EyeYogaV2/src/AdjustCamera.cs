/*
 * Sizes the orthographic camera so that 100 screen pixels span one world unit.
 */
using UnityEngine;

public class AdjustCamera : MonoBehaviour
{
    private void Start()
    {

        Camera camera = GetComponent<Camera>();
        float v2 = Screen.height / 1.0f / 100 / 2;
        camera.orthographicSize = v2;
    }

    private void Update()
    {

    }
}
