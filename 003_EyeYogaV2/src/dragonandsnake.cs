/*
 * At start, sets the UI's canvas scaler to scale by screen width only.
 */
using UnityEngine;
using UnityEngine.UI;
public class dragonandsnake : MonoBehaviour
{
    public UIFrameEventAction ui;
    void Start()
    {
        ui.GetComponent<CanvasScaler>().matchWidthOrHeight = 0;
    }
    void Update()
    {
    }

}
