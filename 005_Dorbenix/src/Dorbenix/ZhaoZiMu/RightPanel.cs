/*
 * Shows a level string and a translation string given by callers, and its confirm button moves the
 * game on through LevelManager.Instance.NextLevel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dorbenix.ZhaoZiMu
{
    public class RightPanel : MonoBehaviour
    {
        [SerializeField] private Text levelText;
        [SerializeField] private Text fanyiText;

        /// <summary>
        /// 刷新背景上的数字
        /// </summary>
        public void RefreshLevel(string level)
        {
            levelText.text = level;
        }

        public void FanYiText(string fanyi)
        {
            fanyiText.text = fanyi;
        }

        /// <summary>
        /// 前往下一关
        /// </summary>
        public void OnConfirmRight()
        {
            //按钮事件
            LevelManager.Instance.NextLevel();
        }
    }
}
