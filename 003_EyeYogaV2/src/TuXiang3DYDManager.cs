/*
 * Controls a stereo image-sizing exercise. Awake sets up the BVController UI and loads six
 * background and ten foreground sprites into bgs and fronts. Start points the canvas at the
 * current stereo camera and applies the starting scale. Bigger and smaller buttons change scaler
 * for as long as they are held, and picker buttons swap the SteroUI sprites. The start toggle and
 * the preset, smiley, JiHe and SanKai buttons drive BVController.Instance.move. While
 * FilePath.IsPLAY is true, a tip replays on a timer.
 */
using System.Collections.Generic;
using JALLERO.Stero;
using UnityEngine;
using UnityEngine.UI;


public class TuXiang3DYDManager : MonoBehaviour
{
    public GameObject qgImg;
    public GameObject bgImg;

    public SteroUI icon;
    public SteroUI bg;

    /// <summary>
    /// Record which picker panel is open. Opening either panel clears the other flag, so at most
    /// one is true.
    /// </summary>
    private bool isB;
    private bool isQ;
    public List<Sprite> bgs = new List<Sprite>();
    public List<Sprite> fronts = new List<Sprite>();

    /// <summary>
    /// Holding a size button changes scaler by speed_scaler per second. With the defaults, one
    /// second of bigger moves it from 0.8 to 0.9.
    /// </summary>
    public float speed_scaler = 0.1f;
    public float scaler = 0.8f;
    public AudioClip btnClip;
    public float volume_sound;

    public Toggle toggleStart;
    public Text OutString02;
    public bool isDoingBigger;
    public bool isDoingSmaller;

    // 消息提示
    public float tips_time;
    public float tips_time_curr;

    void Awake()
    {
        // A missing Sound_Sound entry falls back to "0", which makes button clicks silent.
        volume_sound = float.Parse(Edata.GetData("Sound_Sound", "0"));
        tips_time = 30;
        tips_time_curr = 0;
        // Disables every UI feature, then re-enables only the close button, tips panel and stop
        // tips before InitUI.
        BVController.UI.SetAllEnables(false);
        BVController.UI.EnableCloseBtn = true;
        BVController.UI.EnableTipsPanel = true;
        BVController.UI.EnableStopTips = true;
        BVController.InitUI();

        Sprite bg1 = BundleUnit.LoadBundle<Sprite>(Dyd_001.ContantsData_3dyd_001.bg1);
        Sprite bg2 = BundleUnit.LoadBundle<Sprite>(Dyd_001.ContantsData_3dyd_001.bg2);
        Sprite bg3 = BundleUnit.LoadBundle<Sprite>(Dyd_001.ContantsData_3dyd_001.bg3);
        Sprite bg4 = BundleUnit.LoadBundle<Sprite>(Dyd_001.ContantsData_3dyd_001.bg4);
        Sprite bg5 = BundleUnit.LoadBundle<Sprite>(Dyd_001.ContantsData_3dyd_001.bg5);
        Sprite bg6 = BundleUnit.LoadBundle<Sprite>(Dyd_001.ContantsData_3dyd_001.bg6);

        // Foreground sprites are loaded from built paths under Assets/Res/Img/0/ with a .png
        // suffix. Backgrounds pass their constants directly.
        string qg1_path = "Assets/Res/Img/0/" + Dyd_001.ContantsData_3dyd_001.qg1 + ".png";
        string qg2_path = "Assets/Res/Img/0/" + Dyd_001.ContantsData_3dyd_001.qg2 + ".png";
        string qg3_path = "Assets/Res/Img/0/" + Dyd_001.ContantsData_3dyd_001.qg3 + ".png";
        string qg4_path = "Assets/Res/Img/0/" + Dyd_001.ContantsData_3dyd_001.qg4 + ".png";
        string qg5_path = "Assets/Res/Img/0/" + Dyd_001.ContantsData_3dyd_001.qg5 + ".png";
        string qg6_path = "Assets/Res/Img/0/" + Dyd_001.ContantsData_3dyd_001.qg6 + ".png";
        string qg7_path = "Assets/Res/Img/0/" + Dyd_001.ContantsData_3dyd_001.qg7 + ".png";
        string qg8_path = "Assets/Res/Img/0/" + Dyd_001.ContantsData_3dyd_001.qg8 + ".png";
        string qg9_path = "Assets/Res/Img/0/" + Dyd_001.ContantsData_3dyd_001.qg9 + ".png";
        string qg10_path = "Assets/Res/Img/0/" + Dyd_001.ContantsData_3dyd_001.qg10 + ".png";
        Sprite qg1 = BundleUnit.LoadBundle<Sprite>(qg1_path);
        Sprite qg2 = BundleUnit.LoadBundle<Sprite>(qg2_path);
        Sprite qg3 = BundleUnit.LoadBundle<Sprite>(qg3_path);
        Sprite qg4 = BundleUnit.LoadBundle<Sprite>(qg4_path);
        Sprite qg5 = BundleUnit.LoadBundle<Sprite>(qg5_path);
        Sprite qg6 = BundleUnit.LoadBundle<Sprite>(qg6_path);
        Sprite qg7 = BundleUnit.LoadBundle<Sprite>(qg7_path);
        Sprite qg8 = BundleUnit.LoadBundle<Sprite>(qg8_path);
        Sprite qg9 = BundleUnit.LoadBundle<Sprite>(qg9_path);
        Sprite qg10 = BundleUnit.LoadBundle<Sprite>(qg10_path);

        bgs.Add(bg1);
        bgs.Add(bg2);
        bgs.Add(bg3);
        bgs.Add(bg4);
        bgs.Add(bg5);
        bgs.Add(bg6);

        // The order of the Add calls fixes the indexes used by GetSprite (0 to 9) and GetBg (0 to
        // 5).
        fronts.Add(qg1);
        fronts.Add(qg2);
        fronts.Add(qg3);
        fronts.Add(qg4);
        fronts.Add(qg5);
        fronts.Add(qg6);
        fronts.Add(qg7);
        fronts.Add(qg8);
        fronts.Add(qg9);
        fronts.Add(qg10);
    }

    void Start()
    {
        SteroController.gameType = 0;
        BVController.StartTime();
        BVController.ChangeTreatToCurrent();
        // The canvas renders through SteroController.CurrentCamera.
        GetComponent<Canvas>().worldCamera = SteroController.CurrentCamera;
        SetImageScale();

        OutString02.text = "";
    }

    void Update()
    {
        // Bigger wins if both flags are set. scaler is not clamped here.
        if (isDoingBigger)
        {
            scaler += Time.deltaTime * speed_scaler;
            SetImageScale();
        }
        else if(isDoingSmaller)
        {
            scaler -= Time.deltaTime * speed_scaler;
            SetImageScale();
        }

        // 消息提示
        if (FilePath.IsPLAY)
        {
            // The timer advances only while IsPLAY is true and restarts after each tip.
            tips_time_curr += Time.deltaTime;

            if(tips_time_curr >= tips_time)
            {
                TipsController.Play("当一幅图变成两幅图时请点击笑脸");
                tips_time_curr = 0;
            }
        }
    }


    void SetImageScale()
    {
        icon.transform.localScale = Vector3.one * scaler;
        icon.UpdateScale();
    }


    /// <summary>
    /// Each down/up pair sets and clears a flag that Update reads, so scaling lasts as long as the
    /// press.
    /// </summary>
    public void BtnBiggerDown()
    {
        Debug.Log("BtnBiggerDown");
        isDoingBigger = true;
    }

    public void BtnBiggerUp()
    {
        Debug.Log("BtnBiggerDown");
        isDoingBigger = false;
    }


    public void BtnSmallerDown()
    {
        Debug.Log("BtnSmallerDown");
        isDoingSmaller = true;
    }

    public void BtnSmallerUp()
    {
        Debug.Log("BtnBiggerDown");
        isDoingSmaller = false;
    }


    #region
    public void ToogleStartValueChanged()
    {
        PlayAudio();

        // On starts time and unpauses move; off stops time and pauses move.
        if (toggleStart.isOn == true)
        {
            BVController.StartTime();
            BVController.Instance.move.pause = false;
        }
        else
        {
            BVController.StopTime();
            BVController.Instance.move.pause = true;
        }
    }

    /// <summary>
    /// Preset: restarts time, sets the move fields, rebuilds its state queue and takes the first
    /// state, and shortens the tip interval to 15 seconds.
    /// </summary>
    public void BtnSanKaiJiHeClick ()
    {
        BVController.StartTime();

        tips_time = 15;
        tips_time_curr = 0;

        BVController.Instance.move.scale = 1f;
        BVController.Instance.move.isAuto = true;
        BVController.Instance.move.offset = 0f;
        BVController.Instance.move.offsetBG = 0f;
        BVController.Instance.move.model = 3;
        BVController.Instance.move.isContinue = true;
        BVController.Instance.move.stopTime = 0;
        BVController.Instance.move.InitQueue();
        BVController.Instance.move.state = BVController.Instance.move.stateQueue.Dequeue();
        BVController.Instance.move.InitMaxValue();
        // Turning the toggle on keeps it in step with the time that was just started.
        toggleStart.isOn = true;

        TipsController.Play("当一幅图变成两幅图时请点击笑脸");
    }

    public void SmalieClick()
    {
        PlayAudio();
        // Resets move, rebuilds the queue and resumes from its first state.
        BVController.Instance.move.ButtonReset();
        BVController.Instance.move.InitQueue();
        BVController.Instance.move.state = BVController.Instance.move.stateQueue.Dequeue();
        BVController.StartTime();
        BVController.Instance.move.pause = false;
        toggleStart.isOn = true;
    }

    public void OnJiHeBtnDown()
    {
        // Pressing JiHe or SanKai also turns the start toggle on.
        toggleStart.isOn = true;
        BVController.Instance.move.BtnJiHeDown();
    }

    public void OnJiHeBtnUp()
    {
        BVController.Instance.move.BtnJiHeUp();
    }

    public void OnSanKaiBtnDown()
    {
        toggleStart.isOn = true;
        BVController.Instance.move.BtnSanKaiDown();
    }

    public void OnSanKaiBtnUp()
    {
        BVController.Instance.move.BtnSanKaiUp();
    }

    public void PlayAudio()
    {
        // Uses the volume read once in Awake, so later changes to the setting are not picked up
        // here.
        AudioSource.PlayClipAtPoint(btnClip, TipsController.AudioPositon(), volume_sound);
    }
    #endregion



    public void BgBtn()
    {
        PlayAudio();

        // Toggles the background picker. Opening it closes the foreground picker.
        if (isB)
        {
            isB = false;
            bgImg.SetActive(false);
        }
        else
        {
            qgImg.SetActive(false);
            bgImg.SetActive(true);
            isQ = false;
            isB = true;
        }
    }

    public void QgBtn()
    {
        PlayAudio();

        // Toggles the foreground picker. Opening it closes the background picker.
        if (isQ)
        {
            isQ = false;
            qgImg.SetActive(false);
        }
        else
        {
            bgImg.SetActive(false);
            qgImg.SetActive(true);
            isB = false;
            isQ = true;
        }
    }


    public void GetSprite(int value)
    {
        Debug.Log("GetSprite !!!");
        PlayAudio();

        // value must be 0 to 9 here and 0 to 5 in GetBg, or the List indexer throws
        // ArgumentOutOfRangeException.
        Sprite img = fronts[value];
        icon.GetComponent<Image>().sprite = img;
        icon.UpdateSprite();
        // Picking a sprite also closes its panel and clears the matching flag.
        qgImg.SetActive(false);
        isQ = false;
    }

    public void GetBg(int value)
    {
        Debug.Log("GetBg !!!");
        PlayAudio();

        Sprite img = bgs[value];
        bg.GetComponent<Image>().sprite = img;
        bg.UpdateSprite();
        bgImg.SetActive(false);
        isB = false;
    }


}
