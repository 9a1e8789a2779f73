/*
 * The confirm button replays the current word through LevelManager.ReplayLevel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dorbenix.ZhaoZiMu
{
    public class ErrorPanel : MonoBehaviour
    {
        public void OnConfrimError()
        {
            LevelManager.Instance.ReplayLevel();
        }
    }
}
