/*
 * Shows a level string on the game-over panel, and its confirm button asks the shared LevelManager
 * to reset the game.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dorbenix.ZhaoZiMu
{
    public class OverPanel : MonoBehaviour
    {
        [SerializeField] private Text levelText;

        public void RefreshLevel(string level)
        {
            levelText.text = level;
        }

        public void OnConfirmRight()
        {
            //按钮事件
            //恢复默认数据
            LevelManager.Instance.ResetGame();
        }
    }
}
