/*
 * Makes a UI item pulse by scaling its RectTransform between minScale and maxScale, in a coroutine
 * started by StartAni, and removes the object after 5 seconds or when DestroyItem is called. The
 * coroutine handle is stopped and cleared on destroy, disable and destruction, so a pulse never
 * outlives its item.
 */
using JALLERO.Stero;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 消除卡片动画，大小变动和销毁暂时放这吧，可参考替换
/// </summary>
public class YCBWZGameItem : MonoBehaviour
{
    //碰撞分数配置
    public int score = 1;
    //缩放大小
    public float minScale = 0.25f;
    /// <summary>
    /// At scaleSpeed 0.08 per second, growing from 0.25 to 0.28 takes about 0.375 s, so one full
    /// pulse takes about 0.75 s.
    /// </summary>
    public float maxScale = 0.28f;
    //缩放速度
    public float scaleSpeed = 0.08f;
    //放大或缩小
    private bool isScalingUp = true;
    private RectTransform rectTransform;
    /// <summary>
    /// Seeded from the starting localScale.x in Awake; a start above maxScale skips the first
    /// growth phase.
    /// </summary>
    float currentScale;
    private Coroutine coroutine;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        currentScale = rectTransform.localScale.x;
    }
    private void Start()
    {
        // This timed destruction happens whether or not DestroyItem is called earlier.
        Destroy(gameObject, 5);
    }

    //销毁
    public void DestroyItem()
    {
        if (coroutine is not null)
        {
            StopCoroutine(coroutine);
            coroutine = null;
        }

        Destroy(gameObject);
    }

    //播放动画
    public void StartAni()
    {
        // The animation does not start on its own; a caller must trigger it.
        coroutine = StartCoroutine(AnimateUI());
    }

    void OnDisable()
    {
        // After a disable the pulse stops, and re-enabling does not resume it unless StartAni is
        // called again.
        if (coroutine is not null)
        {
            StopCoroutine(coroutine);
            coroutine = null;
        }
    }

    void OnDestroy()
    {
        if (coroutine is not null)
        {
            StopCoroutine(coroutine);
            coroutine = null;
        }
    }

    //动画
    private IEnumerator AnimateUI()
    {
        //一直循环缩放
        while (true)
        {
            // Unity runs the nested enumerator to completion before looping, so growth and
            // shrinking alternate without end.
            yield return ScaleAnimation();
        }
    }

    //缩放动画  
    private IEnumerator ScaleAnimation()
    {
        // 先放大
        while (currentScale < maxScale)
        {
            // The last frame may pass maxScale by up to one frame's step before the loop ends.
            currentScale += scaleSpeed * Time.deltaTime;
            rectTransform.localScale = new Vector3(currentScale, currentScale, 1f);
            if (GetComponent<SteroUI>() != null) GetComponent<SteroUI>().UpdateScale();
            yield return null;
        }

        // 然后缩小
        while (currentScale > minScale)
        {
            currentScale -= scaleSpeed * Time.deltaTime;
            rectTransform.localScale = new Vector3(currentScale, currentScale, 1f);
            if (GetComponent<SteroUI>() != null) GetComponent<SteroUI>().UpdateScale();
            yield return null;
        }
    }
}
