/*
 * Success panel whose confirm button advances through LevelManager.NextLevel; RefreshLevel has no
 * effect.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dorbenix.DuiTuLianXian
{
    public class RightPanel : MonoBehaviour
    {
        [SerializeField]
        private Text levelText;

        public void RefreshLevel(string level)
        {
        }
        public void OnConfirmRight()
        {
            LevelManager.Instance.NextLevel();
        }
    }
}
