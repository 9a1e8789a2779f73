/*
 * Pulses its object's scale like a heartbeat, easing to 0.8 then 0.6 with OutBack over 0.5 s each
 * and yoyoing forever. The sequence is built once on first enable, so re-enabling does not stack
 * tweens; OnDestroy pauses it.
 */
using DG.Tweening;
using UnityEngine;

public class ZFJXinTiao : MonoBehaviour
{
    void OnEnable()
    {
        OnStart();
    }

    void OnStart()
    {
        if (heartbeatSequence == null)
        {
            // 创建一个序列
            heartbeatSequence = DOTween.Sequence();

            // 定义放大动画
            heartbeatSequence.Append(transform.DOScale(new Vector3(0.8f, 0.8f, 1f), 0.5f).SetEase(Ease.OutBack));
            // 定义缩小动画
            heartbeatSequence.Append(transform.DOScale(new Vector3(0.6f, 0.6f, 1f), 0.5f).SetEase(Ease.OutBack));

            // 设置序列循环播放
            heartbeatSequence.SetLoops(-1, LoopType.Yoyo);
            // 启动序列
            if (!heartbeatSequence.IsPlaying())
                heartbeatSequence.Play();
        }
    }
    void OnDestroy()
    {
        heartbeatSequence.Pause();
    }

    private Sequence heartbeatSequence;
}
