/*
 * Plays a short scrubbing animation on a UI element. StartAni records the current anchored
 * position, tilts the first child to a random angle and starts MoveUI, which bounces the element
 * up and down and then deactivates it. YCBWZGameManager waits for that deactivation before it
 * accepts the next click.
 */
using System.Collections;
using UnityEngine;

public class YCBWZYaShuaMove : MonoBehaviour
{
    private RectTransform rectTransform; // RectTransform组件
    private Vector2 originalPosition; // 原始位置
    public float moveDistance = 50f; // 移动距离
    public float moveSpeed = 500f; // 移动速度
    /// <summary>
    /// This counts half-strokes: 5 gives up, down, up, down, up, so the element ends in the raised
    /// position.
    /// </summary>
    public int moveCount = 5; // 移动次数
    private int currentMoveCount = 0; // 当前移动次数
    /// <summary>
    /// Reset in StartAni so every run starts with an up stroke.
    /// </summary>
    private bool isMovingUp = true; // 是否向上移动

    private void Awake()
    {
        // 获取RectTransform组件
        rectTransform = GetComponent<RectTransform>();
    }

    public void StartAni()
    {
        Debug.Log("启动协程执行UI移动逻辑");
        originalPosition = rectTransform.anchoredPosition; // 获取原始位置
        currentMoveCount = 0; // 重置移动次数
        isMovingUp = true;

        // Random.Range with int arguments excludes the upper bound, so the tilt is 45 to 134
        // degrees.
        transform.GetChild(0).transform.localEulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(45, 135));
        StartCoroutine("MoveUI");
    }

    IEnumerator MoveUI()
    {
        while (currentMoveCount < moveCount)
        {
            // 向上移动
            while (rectTransform.anchoredPosition.y < originalPosition.y + moveDistance && isMovingUp)
            {
                // Each step moves moveSpeed × deltaTime and then waits 0.02 s. With the default
                // 500 at 60 fps that is about 8.3 units per step, so the last step can overshoot
                // the 50-unit top.
                float currentY = rectTransform.anchoredPosition.y + moveSpeed * Time.deltaTime;
                rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, currentY);
                yield return new WaitForSeconds(0.02f);
            }

            // 向下移动
            while (rectTransform.anchoredPosition.y > originalPosition.y && !isMovingUp)
            {
                float currentY = rectTransform.anchoredPosition.y - moveSpeed * Time.deltaTime;
                rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, currentY);
                yield return new WaitForSeconds(0.02f);
            }

            isMovingUp = !isMovingUp; // 切换移动方向
            currentMoveCount++; // 增加移动次数
        }

        // 移动次数达到指定次数后，停止移动
        yield return new WaitForSeconds(0.02f);
        gameObject.SetActive(false);
    }
}
