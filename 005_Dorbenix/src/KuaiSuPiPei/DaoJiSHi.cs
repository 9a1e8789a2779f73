/*
 * Shows a per-second countdown on this object's Text. StartDaoJiShi sets the start value and arms
 * it. Update fades the CanvasGroup from alpha 1 to 0 over each second, then lowers the number, and
 * reaching 0 opens the game-over panel. EndDaoJiShi disarms it, and while disarmed the text is
 * blanked every frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace KuaiSuPiPei
{
    public class DaoJiSHi : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so callers such as UIManager reach the most recently awakened countdown.
        /// </summary>
        public static DaoJiSHi instance;
        public int index;//倒计时
        string str;
        private void Awake()
        {
            instance = this;
        }
        bool isStart = false;
        public void StartDaoJiShi(int _index){
            // Start values under 3 are raised to 3, so 1 becomes 3 while 30 stays 30.
            if (_index < 3) {
                index = 3;
            }
            else {
                index = _index; 
            }            
            isStart = true;
            timer = 1;
        }

        public void EndDaoJiShi() {
            isStart = false;
            timer = 1;
        }
        float timer;
        void Update()
        {
            if (isStart)
            {
                GetComponent<Text>().text = index.ToString();
                timer -= Time.deltaTime;
                GetComponent<CanvasGroup>().alpha = timer;
                if (timer <= 0)
                {
                    timer = 1;
                    if (index > 0)
                    {
                        index -= 1;
                        str = index.ToString();
                        GetComponent<Text>().text = str;
                        if (index == 0)
                        {
                            str = "";
                            BVController.UI.OpenGameoverPanel("游戏结束");
                        }
                    }
                }
            }
            else
            {
                GetComponent<Text>().text = "";
                timer = 1;
            }
        }
    }
}
