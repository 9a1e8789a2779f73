/*
 * Grows or shrinks up to four RectTransforms while a bigger or smaller button is held, and saves
 * the resulting size to PlayerPrefs.
 */
using JALLERO.Stero;
using UnityEngine;
using UnityEngine.UI;

public class MaterialSetter : MonoBehaviour
{
    public bool isDoingBigger;
    public bool isDoingSmaller;
    public float speed_scaler = 0.1f;
    public float scaler = 1f;
    public RectTransform rect;
    public RectTransform rectLeft;
    public RectTransform rectRight;
    public RectTransform rect3D;
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Both flags can be set together, and the size changes then cancel each frame. scaler
        // moves at speed_scaler per second but does not drive the sizes.
        if (isDoingBigger)
        {
            scaler += Time.deltaTime * speed_scaler;
            UpdateRectAdd(rect);
            UpdateRectAdd(rectLeft);
            UpdateRectAdd(rectRight);
            UpdateRectAdd(rect3D);
        }
        if (isDoingSmaller)
        {
            scaler -= Time.deltaTime * speed_scaler;
            UpdateRectSub(rect);
            UpdateRectSub(rectLeft);
            UpdateRectSub(rectRight);
            UpdateRectSub(rect3D);
        }
    }

    public void BtnBiggerDown()
    {
        isDoingBigger = true;
    }
    public void BtnBiggerUp()
    {
        isDoingBigger = false;
    }
    public void BtnSmallerDown()
    {
        isDoingSmaller = true;
    }
    public void BtnSmallerUp()
    {
        isDoingSmaller = false;
    }

    void UpdateRectAdd(RectTransform rect)
    {
        if (rect != null)
        {
            // Size changes at a fixed 150 units per second on each axis. At 60 fps, deltaTime is
            // about 0.0167, so each frame adds about 2.5.
            rect.sizeDelta += new Vector2(Time.deltaTime * 150, Time.deltaTime * 150);
            // All rects save under the same two keys, so the last non-null rect processed in
            // Update, rect3D if set, is what persists.
            PlayerPrefs.SetFloat("video_sizeDelta_width", rect.sizeDelta.x);
            PlayerPrefs.SetFloat("video_sizeDelta_height", rect.sizeDelta.y);

            // After the resize, UpdateRect is called on the object's SteroUI if it has one.
            var ste = rect.GetComponent<SteroUI>();
            if (ste != null)
            {
                ste.UpdateRect();
            }
        }
    }
    void UpdateRectSub(RectTransform rect)
    {
        if (rect != null)
        {
            rect.sizeDelta -= new Vector2(Time.deltaTime * 150, Time.deltaTime * 150);
            PlayerPrefs.SetFloat("video_sizeDelta_width", rect.sizeDelta.x);
            PlayerPrefs.SetFloat("video_sizeDelta_height", rect.sizeDelta.y);

            var ste = rect.GetComponent<SteroUI>();
            if (ste != null)
            {
                ste.UpdateRect();
            }
        }
    }
}
