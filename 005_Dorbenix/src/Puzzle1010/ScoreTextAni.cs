/*
 * Shows "+score" on a Text and moves it from the parent's centre up 50 units over 0.3 s, the same
 * time as the brick's fade.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Puzzle1010
{
    public class ScoreTextAni : MonoBehaviour
    {
        public void ShowAni(int score)
        {
            this.GetComponent<Text>().text = "+" + score.ToString();
            // 设置初始位置
            this.transform.localPosition = Vector3.zero;

            // 向上移动的距离
            float moveDistance = 50;
            // 动画持续时间
            float duration = 0.3f;

            // 使用 DoTween 插件实现向上移动的动画
            transform.DOLocalMoveY(moveDistance, duration);
        }
    }
}
