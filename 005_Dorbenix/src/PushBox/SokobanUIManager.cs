/*
 * Drives the level menu and end-of-level screens. Awake publishes the instance, and Start computes
 * the visible world size, wires the next button and locks levels not yet reached. Choosing a level
 * or pressing next sets DataConfig.Ins.CurLevel before PushBoxGame.Ins.StartGame, so the round
 * reads the chosen level. GameOver raises the stored unlock count after a win and shows either the
 * win controls or the loss controls.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace PushBox
{
    public class SokobanUIManager : UIAction
    {
        public static SokobanUIManager Ins;
        public Camera mainCamera;

        public List<Toggle> togglesList;
        public List<GameObject> suoList;

        public Text levelText;
        public GameObject gameOverPanel;

        public GameObject[] gameOverTitle;
        public Text gameContextText;
        public Button nextBtn;
        public Button repalyBtn;

        /// <summary>
        /// Persisted count of unlocked levels, defaulting to 1 so the first level is open when
        /// nothing is saved.
        /// </summary>
        private int HighLevel
        {
            get
            {
                return PlayerPrefs.GetInt("HSYK_Sokoban_MaxLevel", 1);
            }
            set
            {
                PlayerPrefs.SetInt("HSYK_Sokoban_MaxLevel", value);
            }
        }

        float _lastFocusADTime;

        public AudioSource bgmSource;
        public AudioSource clickSource;
        public GameObject SelectButton;

        void Awake()
        {
            // Set in Awake so that scripts reading SokobanUIManager.Ins in their Start find it.
            Ins = this;
            Init();
            BVController.UI.EnableRankPanel = false;
        }

        void Start()
        {
            BVController.StartTime();
            BVController.ChangeTreatToCurrent();
            DataConfig.Ins.mainCamera = BVController.CurrentCamera;
            FitScreen();

            nextBtn.onClick.AddListener(OnClickNext);

            UpdateSelectSuo();

            bgmSource.volume = sound_music;
            clickSource.volume = sound_sound;

            BVController.UI.AddTopRightTop(SelectButton);
        }

        public void StartGameSelect()
        {
            // The first toggle that is on picks level i + 1; when none is on, CurLevel keeps its
            // previous value.
            for (int i = 0; i < togglesList.Count; i++)
            {
                if (togglesList[i].isOn)
                {
                    DataConfig.Ins.CurLevel = i + 1;
                    break;
                }
            }
            Debug.Log("StartGameSelect curLevel: " + DataConfig.Ins.CurLevel);
            PushBoxGame.Ins.StartGame();
            bgmSource.Play();

            SetLevelText();
        }

        void FitScreen()
        {
            // Orthographic size is half the view height, and the width follows the screen aspect:
            // size 5 on 1920x1080 gives h = 10 and w ≈ 17.78 world units.
            float h = BVController.CurrentCamera.orthographicSize * 2;
            float w = (float)Screen.width / Screen.height * h;

            DataConfig.Ins.cameraSize = new Vector2(w, h);
            Debug.LogFormat("屏幕大小 w:{0}  h:{1}   size:[{2}, {3}]", Screen.width, Screen.height, w, h);
        }

        void UpdateSelectSuo()
        {
            Debug.Log("Sokoban Max Level : " + HighLevel);
            for (int i = 0; i < suoList.Count; i++)
            {
                // Index i opens when HighLevel > i: with HighLevel 3, entries 0 to 2 are playable
                // and later ones show their lock. togglesList must be at least as long as suoList.
                suoList[i].gameObject.SetActive(HighLevel <= i);
                togglesList[i].interactable = HighLevel > i;
            }
        }

        void SetLevelText()
        {
            levelText.text = string.Format("第{0}关", DataConfig.Ins.CurLevel);
            SetGuanKaText(DataConfig.Ins.CurLevel.ToString());
        }

        void OnClickNext()
        {
            // The level is raised before StartGame so the new round reads the new value; the last
            // level is played again.
            if (DataConfig.Ins.CurLevel < DataConfig.Ins.MaxLevel)
            {
                DataConfig.Ins.CurLevel++;
            }
            PushBoxGame.Ins.StartGame();
            bgmSource.Play();

            SetLevelText();
        }

        public void GameOver(bool isWin)
        {
            bgmSource.Stop();

            gameOverTitle[0].SetActive(isWin);
            gameOverTitle[1].SetActive(!isWin);
            nextBtn.gameObject.SetActive(isWin);
            repalyBtn.gameObject.SetActive(!isWin);

            string finalText = "";
            if (isWin)
            {
                // This only raises the count, so replaying an earlier level never lowers it:
                // finishing level 5 with HighLevel 4 stores 6.
                if (DataConfig.Ins.CurLevel + 1 >= HighLevel)
                {
                    HighLevel = DataConfig.Ins.CurLevel + 1;
                    UpdateSelectSuo();
                }

                // At the last level, OnClickNext leaves CurLevel at MaxLevel, so the next button
                // replays that level.
                if (DataConfig.Ins.CurLevel >= DataConfig.Ins.MaxLevel)
                {
                    finalText = "恭喜你，通关成功！";
                    gameContextText.text = "恭喜你，通关成功！";
                    nextBtn.GetComponentInChildren<Text>().text = "再玩一次";
                }
                else
                {
                    finalText = "恭喜你，闯关成功！";
                    gameContextText.text = "恭喜你，闯关成功！";
                    nextBtn.GetComponentInChildren<Text>().text = "下一关";
                }
                // The label just set on the next button is reused as the button text on the panel.
                OpenLevelCompletePanel(OnClickNext, nextBtn.GetComponentInChildren<Text>().text, finalText, isWin);
            }
            else
            {
                finalText = "很遗憾，闯关失败！";
                gameContextText.text = "很遗憾，闯关失败！";
                repalyBtn.GetComponentInChildren<Text>().text = "重新开始";
                OpenGameoverPanel("游戏结束");
            }
        }
    }
}
