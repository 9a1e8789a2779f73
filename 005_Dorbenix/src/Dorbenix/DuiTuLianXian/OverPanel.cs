/*
 * End-of-game panel: it shows a level string and, on confirm, asks LevelManager to reset the app
 * through AppReset.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dorbenix.DuiTuLianXian
{
    public class OverPanel : MonoBehaviour
    {
        [SerializeField]
        private Text levelText;

        public void RefreshLevel(string level)
        {
            this.levelText.text = level;
        }

        public void OnConfirmRight()
        {
            LevelManager.Instance.AppReset();
        }
    }
}
