/*
 * Sets the static instance for other scripts to use, starts BVController timing and clears
 * TreatManager.LastGameScore when the scene starts, and plays the lose sound.
 */
using EyeYogaV2.Engine;
using UnityEngine;
using UnityEngine.UI;
namespace sjjx_012
{
    public class UIController : MonoBehaviour
    {
        public static UIController instance;
        public Text userNameText;
        public Text userScoreText;
        public string userName = "userName";

        public int userScore;
        public AudioClip loseClip;//输掉声音
        private bool isOver=false;
        void Awake()
        {
            instance = this;
        }
        // Start is called before the first frame update
        void Start()
        {
            BVController.StartTime();//游戏开启时开
            TreatManager.LastGameScore = 0;
        }
        public void PlayLoseAudio()
        {
            // isOver latches after the first call, so the lose clip plays at most once per
            // instance.
            if (!isOver)
            {
                AudioSource.PlayClipAtPoint(loseClip, transform.position,float.Parse(Edata.GetData("Sound_Sound","0")));
                isOver = true;
            }
            
        }
       
    }

}
