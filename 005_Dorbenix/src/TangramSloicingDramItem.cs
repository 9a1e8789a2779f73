/*
 * Lets one tangram piece be dragged and, on release, either snaps it onto its matching slot or
 * sends it back to its start, reporting true or false through the callback given to Init. The
 * piece accepts drags only between Init and a correct drop, because its raycast target is off
 * before and after.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 单个七巧板拖拽控制器
/// </summary>
public class TangramSloicingDramItem : MonoBehaviour, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// 检查点
    /// </summary>
    private Transform checkTransform;

    /// <summary>
    /// 初始位置
    /// </summary>
    private Vector3 initiaPos;

    private System.Action<bool> _rightCallBack;

    private bool isInitPos;

    private void Awake()
    {
        // The matching slot is the child with this piece's sibling index under the grandparent's
        // first child, so pieces and slots must be listed in the same order.
        checkTransform = transform.parent.parent.GetChild(0).GetChild(transform.GetSiblingIndex());
        GetComponent<Image>().raycastTarget = false;
    }

    private void Start()
    {
        StartCoroutine(InitPosistion());
    }

    IEnumerator InitPosistion()
    {
        // Waiting until the end of the first frame lets layout settle before the start position is
        // recorded; until then Init leaves the position alone.
        yield return new WaitForEndOfFrame();
        initiaPos = transform.position;
        isInitPos = true;
    }

    public void Init(System.Action<bool> rightCallBack)
    {
        if (isInitPos)
        {
            transform.position = initiaPos;
        }

        _rightCallBack = rightCallBack;
        
        
        GetComponent<Image>().raycastTarget = true;
    }

    /// <summary>
    /// 拖拽
    /// </summary>
    public void OnDrag(PointerEventData data)
    {
        transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(data.position.x - Screen.width * 0.5f, data.position.y - Screen.height * 0.5f, 0);
    }

    /// <summary>
    /// 拖拽结束
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        if (CheckPoint())
        {
            transform.position = checkTransform.position;
            GetComponent<Image>().raycastTarget = false;
            _rightCallBack?.Invoke(true);
        }
        else
        {
            transform.position = initiaPos;
            _rightCallBack?.Invoke(false);
        }
    }

    private bool CheckPoint()
    {
        Debug.Log(Vector2.Distance(transform.position, checkTransform.position));
        // Vector2 drops z, so only the x-y distance counts; under 0.3 world units the drop is
        // correct.
        return Vector2.Distance(transform.position, checkTransform.position) < 0.3f;
    }
}
