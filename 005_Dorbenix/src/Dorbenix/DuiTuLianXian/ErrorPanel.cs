/*
 * Gives the error panel a confirm handler that calls LevelManager.Instance.ReplayLevel.
 */
using UnityEngine;
namespace Dorbenix.DuiTuLianXian
{
    public class ErrorPanel : MonoBehaviour
    {

        /// <summary>
        /// 在预设针上简单操作 对错
        /// </summary>
        public void OnConfrimError()
        {
            LevelManager.Instance.ReplayLevel();
        }
    }
}
