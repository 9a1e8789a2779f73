/*
 * Button handlers for the game-over panel: SetOverScore writes the final score into a nested Text
 * found by path, and ReStart and Quit call ReplayGame and BackMainGame on BVController.UI.
 */
namespace DaQiuChiXiaoQIu
{
    using UnityEngine;
    using UnityEngine.SceneManagement;
    using UnityEngine.UI;

    public class GameOver : MonoBehaviour
    {
        public void SetOverScore(string str)
        {
            transform.Find("Image/Image/OverScore").GetComponent<Text>().text = str;
        }

        public void ReStart()
        {
            BVController.UI.ReplayGame();
            Debug.Log("重新开始");
        }

        public void Quit()
        {
            BVController.UI.BackMainGame();
            Debug.Log("退出游戏");
        }
    }
}
