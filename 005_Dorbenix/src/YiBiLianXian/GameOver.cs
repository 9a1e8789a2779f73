/*
 * Each time this object is enabled it writes GameAction's static score into the game-over text,
 * found by a path under this transform; ReStart and Quit only log.
 */
using UnityEngine;

namespace YiBiLianXian
{
    public class GameOver : MonoBehaviour
    {
        private void OnEnable()
        {
            SetOverScore(GameAction.Score.ToString());
        }

        public void SetOverScore(string str)
        {
            transform.Find("Bg/Image/OverScoreText").GetComponent<UnityEngine.UI.Text>().text = str;
        }

        public void ReStart()
        {
            Debug.Log("重新开始");
        }

        public void Quit()
        {
            Debug.Log("退出游戏");
        }
    }
}
