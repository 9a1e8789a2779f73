/*
 * Keeps a static instance that switches between stages held in uIMangers. LoadLevel hides all of
 * them and shows the one at the given index, resets timeCount to 60 and shows the index plus one
 * as the level text.
 */
using DG.Tweening;
using EyeYogaV2.Engine;
using JALLERO.Stero;
using UnityEngine;

namespace ShuBiaoSaiChe
{
    public class exist : MonoBehaviour
    {
        public GameObject m_audio;
        public UIManger[] uIMangers;
        public static exist Instance
        {
            get;
            private set;
        }

        private void Awake()
        {
            // A second copy returns here without taking over Instance or setting up the UI; it is
            // not destroyed.
            if (Instance != null && Instance != this)
                return;

            Instance = this;

            BVController.InitUI();
            BVController.UI.SetGuanKaText("1");
        }


        void Start()
        {
            
        }

        public int timeCount = 60;

        public void RestartLevel()
        {
            LoadLevel(0);
        }

        public void LoadLevel(int level)
        {
            timeCount = 60;
            BVController.UI.SetGuanKaText((level + 1).ToString());
            for (int i = 0; i < uIMangers.Length; i++)
            {
                uIMangers[i].gameObject.SetActive(false);
            }
            // An index past the end leaves every stage hidden, while the text still shows level +
            // 1.
            if (level < uIMangers.Length)
            {
                uIMangers[level].gameObject.SetActive(true);
            }

        }

    }
}
