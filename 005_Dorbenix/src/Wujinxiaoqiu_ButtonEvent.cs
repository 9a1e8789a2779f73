/*
 * Tracks press state: isClick is true from pointer down on this object until pointer up.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Wujinxiaoqiu_ButtonEvent : MonoBehaviour ,IPointerUpHandler,IPointerDownHandler{

    public bool isClick;
    public void OnPointerUp(PointerEventData eventData)
    {
        isClick = false;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isClick = true;
    }
}
