/*
 * Scrolls this renderer's main texture sideways by ScrollSpeed units per second, with a fixed
 * vertical offset of 0.01.
 */
using UnityEngine;

public class Wujinxiaoqiu_Scroll_Mapping : MonoBehaviour
{

    public float ScrollSpeed = 0.5f;

    private float Offset;

    // Update is called once per frame
    void Update()
    {
        Offset += Time.deltaTime * ScrollSpeed;
        GetComponent<Renderer>().material.mainTextureOffset = new Vector2(Offset, 0.01f);
    }
}
