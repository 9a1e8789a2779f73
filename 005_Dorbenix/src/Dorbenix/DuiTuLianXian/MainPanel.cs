/*
 * Forwards the result button to LevelManager.CheckResult. It also writes the time and score
 * strings it is given into its two serialized Text fields.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dorbenix.DuiTuLianXian
{
    public class MainPanel : MonoBehaviour
    {
        [SerializeField]
        private Text timeText;

        [SerializeField]
        private Text levelText;


        public void CheckResult()
        {
            LevelManager.Instance.CheckResult();
        }

        public void RefreshTime(string time)
        {

            this.timeText.text = time;
        }

        public void RefreshLevel(string level)
        {
        }

        public void RefreshSorce(string score)
        {
            // The score string is written into the field named levelText.
            this.levelText.text = score;
        }
    }
}
