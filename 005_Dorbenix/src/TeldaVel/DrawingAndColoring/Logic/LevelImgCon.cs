/*
 * Drives one level-select button: on enable it locks or unlocks itself against the saved highest
 * level, and on click it hides the level panel, loads the shape and restarts the 60-second timer.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TeldaVel.DrawingAndColoring.Logic
{
    public class LevelImgCon : MonoBehaviour
    {
        public GameObject levelImg;
        public int index;

        private void Awake()
        {
         
        }
        void Start()
        {
            transform.GetComponent<Button>().onClick.AddListener(() =>
            {
                levelImg.SetActive(false);
                GameManager.instance.LoadShapoe(index-1);
                GameManager.instance.currentLevel=index;
                
                global::TianSeYouXi.DeawingControl.instance.timeCount=60;
                global::TianSeYouXi.DeawingControl.instance.timeText.text="60";
                global::TianSeYouXi.DeawingControl.instance.istime=true;

            });
        }

        private void OnEnable()
        {
            // The object name is a zero-based number, so a button named "4" gets level index 5.
            index = int.Parse(gameObject.name)+1;
            // An absent key reads as 0; storing 1 keeps the first level unlocked.
            if (PlayerPrefs.GetInt("tianseyouxilevel") == 0)
            {
                PlayerPrefs.SetInt("tianseyouxilevel",1);
            }
            // Levels above the saved one are dimmed to 20% alpha, made unclickable and marked with
            // the lock icon.
            if (PlayerPrefs.GetInt("tianseyouxilevel")<index)
            {
                transform.GetChild(0).GetComponent<Image>().color=new Color(1,1,1,0.2f);
                GetComponent<Button>().enabled=false;
                transform.GetChild(0).Find("lockImg").gameObject.SetActive(true);
            }
            else
            {
                transform.GetChild(0).GetComponent<Image>().color=new Color(1,1,1,1);
                GetComponent<Button>().enabled=true;
                transform.GetChild(0).Find("lockImg").gameObject.SetActive(false);
            }
           
        }


       
    }
}
