using UnityEngine;

namespace YiBiLianXian
{
    /// <summary>
    /// The one-stroke board: shows the puzzle of the current level, one child a level. The level is
    /// static, so a new board goes on from where the last one was.
    /// </summary>
    public class UIControllerForGame : MonoBehaviour
    {
        public static int level;
        public Transform levels;

        private void Start()
        {
            ShowLevel();
        }

        public void LoadNextLevel()
        {
            level++;
            ShowLevel();
        }

        private void ShowLevel()
        {
            for (int i = 0; i < levels.childCount; i++)
            {
                levels.GetChild(i).gameObject.SetActive(i == level % levels.childCount);
            }
        }
    }
}
