using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 屏幕摇杆：拖动摇杆头，offsetValue 为摇杆头相对中心的偏移（不超过 radius），每次移动回调 JoystickMoveHandle
/// </summary>
public class Joystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public RectTransform handle;    // 摇杆头
    public float radius = 100f;     // 摇杆头可移动的半径

    public Action<RectTransform> JoystickMoveHandle;
    public Vector2 offsetValue;

    public void OnPointerDown(PointerEventData eventData)
    {
        OnDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 localPoint;
        RectTransformUtility.ScreenPointToLocalPointInRectangle((RectTransform)transform, eventData.position, eventData.pressEventCamera, out localPoint);
        offsetValue = Vector2.ClampMagnitude(localPoint, radius);
        handle.anchoredPosition = offsetValue;
        if (JoystickMoveHandle != null)
        {
            JoystickMoveHandle(handle);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // 松开后摇杆头回到中心，飞机保持最后的方向
        handle.anchoredPosition = Vector2.zero;
    }
}
