using UnityEngine;

/// <summary>
/// Scrolls the background texture to the left while enabled, so the plane seems to fly on;
/// Sjcj_005_MainAction keeps it off during the countdown.
/// </summary>
public class Sjcj_005_bgRoll : MonoBehaviour
{
    public float speed = 0.1f;

    private float offset;

    // Update is called once per frame
    void Update()
    {
        offset += Time.deltaTime * speed;
        GetComponent<Renderer>().material.mainTextureOffset = new Vector2(offset, 0);
    }
}
