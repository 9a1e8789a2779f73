/*
 * Runs a timed stereopsis game. Awake sets up the shared controller state, the audio volumes and a
 * RandomPoint whose layer clicks go to OnClick, then starts a 180-second countdown and places the
 * first target. Randomize makes one of layers 2..5 correct, giving it the current disparity
 * BVController.changeDisPix and the other three a larger one. A correct click raises the score
 * and, after three in a row, lowers changeDisPix by GameParam.stereopsis; a wrong click raises
 * changeDisPix and costs points; both re-randomize. When the timer ends, clicks are ignored and
 * the score is stored in TreatManager.LastGameScore.
 */
using EyeYogaV2.Bahaviour;
using EyeYogaV2.Engine;
using JALLERO.Stero;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LTS_JianShuiGuoManager : MonoBehaviour
{
    public Canvas gameCanvas;
    public RandomPoint radomPoint;
    private Text timeText;
    private Text scoreText;
    public Text offsetText;
    public GameObject correctObj;
    public GameObject wrongObj;

    /// <summary>
    /// All AudioSources on gameCanvas: index 0 is the correct sound and index 1 the wrong sound.
    /// </summary>
    private AudioSource[] audios;


    Boolean pause = false;
    int time = 180;
    int score = 0;
    int correctIndex = 0;
    int correctCount = 0;
    float bgOffset = 0f;

    private void Awake()
    {
        SteroController.gameType = 0;
        BVController.StartTime();
        BVController.ChangeTreatToCurrent();
        BVController.CurrentCamera.GetComponent<AudioSource>().volume = Edata.VolBGM();
        BVController.UI.CloseLTSParamRect();

        gameCanvas.worldCamera = BVController.CurrentCamera;
        gameCanvas.planeDistance = 100f;


        audios = gameCanvas.GetComponents<AudioSource>();

        // Every source except the last gets the background-music volume and the last gets the
        // sound-effect volume, so the canvas needs at least one AudioSource or the last-index
        // access throws.
        for (int i = 0; i < audios.Length - 1; i++)
        {
            audios[i].volume = Edata.VolBGM();
        }
        audios[audios.Length - 1].volume = Edata.VolSound();

        TreatManager.AdjustSetting("stereopsischeck");

        bgOffset = StereopsisCheck.OFFSET_BG;
        // Layer 0 is the background, held at StereopsisCheck.OFFSET_BG; Randomize sets layers
        // 1..5.
        radomPoint.onLayerClick = new Action<int>(OnClick);
        radomPoint.Init(0);
        radomPoint.SetOffset(0, bgOffset);

        StartCoroutine(Timer());
        Randomize();
        FilePath.IsPLAY = true;
    }

    private void PlayCorrect()
    {
        audios[0].Play();
    }

    private void PlayWrong()
    {
        audios[1].Play();
    }

    /// <summary>
    /// Counts down once per second; at zero it sets pause and pushes time to -1, so the loop exits
    /// and the score is recorded once.
    /// </summary>
    IEnumerator Timer()
    {
        while (time > 0)
        {
            yield return new WaitForSeconds(1);
            time--;
            if (time == 0)
            {

                pause = true;
                time = -1;
                TreatManager.LastGameScore = score;
            }
        }
    }

    void Randomize()
    {
        // Reseeds from the current millisecond (0..999) on every call.
        UnityEngine.Random.InitState(System.DateTime.Now.Millisecond);
        // The integer upper bound is exclusive, so the correct layer is one of 2..5.
        correctIndex = UnityEngine.Random.Range(2, 6);
        // Layer 1 always matches the correct layer's disparity.
        radomPoint.SetOffset(1, -BVController.changeDisPix);

        for (int i = 2; i <= 5; i++)
        {
            if (i == correctIndex)
            {
                radomPoint.SetOffset(i, -BVController.changeDisPix);
            }
            else
            {
                // Wrong layers get at least 6 pixels more disparity: changeDisPix 20 gives
                // max(floor(5), 6) = 6, so off = 26; changeDisPix 40 gives max(10, 6) = 10, so off
                // = 50.
                float off = BVController.changeDisPix + Mathf.Max(Mathf.Floor(BVController.changeDisPix * 0.25f), 6f);
                radomPoint.SetOffset(i, -off);
            }
        }
    }

    void OnClick(int layer)
    {
        if (pause)
            return;

        if (layer == correctIndex)
            StartCoroutine(OnCorrect());
        else
            StartCoroutine(OnWrong());

        // StartCoroutine runs OnCorrect or OnWrong up to its first yield before returning, so the
        // changed changeDisPix is already in place when Randomize reads it.
        Randomize();
    }

    IEnumerator OnCorrect()
    {
        PlayCorrect();
        correctCount++;
        if (correctCount == 3)
        {
            correctCount = 0;
            // Lowers the disparity only while its gap above the background exceeds one step; for
            // example, with changeDisPix 30, OFFSET_BG 10 and step 5, 20 > 5 gives 25.
            if (Mathf.Abs(BVController.changeDisPix) - Mathf.Abs(StereopsisCheck.OFFSET_BG) > GameParam.stereopsis)
            {
                BVController.changeDisPix -= GameParam.stereopsis;
            }
        }

        BVController.SetOffsetString2();

        score += 100;
        BVController.UI.SetScoreText(string.Format("{0}", score));


        correctObj.SetActive(true);
        yield return new WaitForSeconds(2f);
        correctObj.SetActive(false);
    }

    IEnumerator OnWrong()
    {
        PlayWrong();

        correctCount = 0;
        BVController.changeDisPix += GameParam.stereopsis;

        // The score never drops below zero.
        if (score >= 100)
        {
            score -= 100;
            BVController.UI.SetScoreText(string.Format("{0}", score));
        }

        BVController.SetOffsetString2();

        wrongObj.SetActive(true);

        yield return new WaitForSeconds(2f);
        wrongObj.SetActive(false);
    }
}
