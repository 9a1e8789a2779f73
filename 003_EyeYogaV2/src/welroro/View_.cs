using UnityEngine;
using UnityEngine.UI;

namespace welroro
{
    /// <summary>
    /// The menu and the game's texts. The score goes through the shared UI, which also records it
    /// as the last game score.
    /// </summary>
    public class View_ : MonoBehaviour
    {
        public GameObject menuUI;//开始菜单
        public Text highScoreText;//最高分

        public void ShowMenu()
        {
            menuUI.SetActive(true);
        }

        public void HideMenu()
        {
            menuUI.SetActive(false);
        }

        public void UpdateGameUI(int score, int highScore)
        {
            BVController.UI.SetScoreText(score.ToString());
            highScoreText.text = highScore.ToString();
        }

        public void ShowGameOverUI(int score)
        {
            BVController.UI.SetScoreText(score.ToString());
            BVController.UI.OpenGameoverPanel("游戏结束");
        }
    }
}
