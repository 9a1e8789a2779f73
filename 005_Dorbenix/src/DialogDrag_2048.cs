/*
 * Lets the user drag a window by a child element: pointer positions are converted into the
 * grandparent panel's local space, and the window (this object's parent) follows the pointer's
 * offset from the press point. After each drag step the window's position is clamped so its rect
 * stays inside the panel. OnPointerDown must run before OnDrag, because it stores both reference
 * positions.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 拖动窗口模块
/// </summary>
public class DialogDrag_2048 : MonoBehaviour,IDragHandler,IEventSystemHandler,IPointerDownHandler
{
    /// <summary>
    /// 要拖动的目标父对象(窗口父对象)
    /// </summary>
    private RectTransform parentRTF;
    /// <summary>
    /// 目标父对象的父对象
    /// </summary>
    private RectTransform panelRTF;
    /// <summary>
    /// 防止窗口原始位置偏移，原始位置记录值
    /// </summary>
    private Vector3 originalLocalPosition;
    /// <summary>
    /// 鼠标按下时坐标向量
    /// </summary>
    private Vector2 originalPointerPosition;
    /// <summary>
    /// 限制窗口在游戏界面中出现
    /// </summary>
    public Vector2 leftSpace;
    public Vector2 rightSpace;

    private void Start()
    {
        parentRTF = transform.parent.GetComponent<RectTransform>();
        panelRTF = parentRTF.parent.GetComponent<RectTransform>();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        originalLocalPosition = parentRTF.localPosition;

        // Stores the press point in panel space, so each drag offset is measured from the press
        // and not from the previous frame; offsets therefore do not accumulate.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(panelRTF, eventData.position, eventData.pressEventCamera,
            out originalPointerPosition);
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 localPointerPosition;
        if(RectTransformUtility.ScreenPointToLocalPointInRectangle(panelRTF, eventData.position, eventData.pressEventCamera,
            out localPointerPosition))
        {
            //拖动的偏移量
            Vector3 offsetPosition = localPointerPosition - originalPointerPosition;
            parentRTF.localPosition = originalLocalPosition + offsetPosition;
        }

        LimitPosition();
    }

    private void LimitPosition()
    {
        Vector3 tmp = parentRTF.localPosition;

        // Recomputed on every drag, so any inspector values are overwritten. For example, a panel
        // rect x from -400 to 400 and a window rect x from -100 to 100 give a clamp range of -300
        // to 300.
        leftSpace = (Vector2)panelRTF.rect.min - (Vector2)parentRTF.rect.min;
        rightSpace = panelRTF.rect.max - parentRTF.rect.max;

        tmp.x = Mathf.Clamp(parentRTF.localPosition.x, leftSpace.x, rightSpace.x);
        tmp.y = Mathf.Clamp(parentRTF.localPosition.y, leftSpace.y, rightSpace.y);

        parentRTF.localPosition = tmp;
    }

}
