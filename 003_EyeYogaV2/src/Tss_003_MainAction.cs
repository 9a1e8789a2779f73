/*
 * Runs a timed balloon-shooting round. Awake prepares the shared UI, stereo colors, alpha level
 * and volumes. Start shows the score and time, hides the cursor and starts the countdown. Each
 * frame the crosshair follows the mouse, and a left click that is not over UI raycasts at the
 * cursor. A BallSprite hit spawns an explosion, removes the balloon, adds 5 points and raises the
 * alpha level; a miss plays the bad sound and lowers it.
 */
using EyeYogaV2.Engine;
using JALLERO.Stero;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Tss_003_MainAction : MonoBehaviour {

    public static Tss_003_MainAction Instance;

    public GameObject exploder_prefab;
    public Text timeText;

    public Canvas canvas; 
    public Canvas canvas2;
    public RectTransform miaozhunjing_obj;

    /// <summary>
    /// True while the round is running; Timer sets it false at zero, and clicks are ignored after
    /// that.
    /// </summary>
    public bool isGameOver= true;


    /// <summary>
    /// Seconds left: 600 gives a round of about ten minutes, lowered by one on each Timer step.
    /// </summary>
    public int time_number = 600;

    public AudioClip ac_Sound, ac_Bad;

    public AudioSource asBgm, asHit;

    private int score;
    private void Awake()
    {
        SteroController.gameType = 1;
        BVController.StartTime();
        BVController.ChangeTreatToCurrent();
        BVController.CurrentCamera.GetComponent<AudioSource>().volume = Edata.VolBGM();
        canvas2.renderMode = RenderMode.ScreenSpaceCamera;
        canvas2.worldCamera = JALLERO.Stero.SteroController.CurrentCamera;
        BVController.UI.CloseTTSParamRect();
        Instance = this;
        BVController.UI.SetAllEnables(true);
        BVController.UI.SetScoreText(score.ToString());
        BVController.UI.EnableGuanKaText = false;
        BVController.UI.EnableArrowPad = false;
        BVController.UI.EnableFusionPad = false;
        BVController.InitUI();
        SteroColor.Change(2, SteroController.modelType);
        AlphaManager.Init();

        asBgm.volume = Edata.VolBGM();
        asHit.volume = Edata.VolSound();
    }

    // Use this for initialization
    void Start () {
        //Stero on Canvas UI element！
    miaozhunjing_obj.GetComponent<SteroUI>().steroSide = SteroSide.LeftAndRight;


        BVController.UI.SetScoreText(score.ToString());
        BVController.UI.SetTimeText(time_number.ToString());
        isGameOver = true;
        StartCoroutine(Timer());
        Cursor.visible = false;

        TreatManager.LastGameScore = 0;
        BVController.SetOffsetString0();

        AlphaManager.StartDownTime();
    }

    // Update is called once per frame
    void Update () {
        FollowMouseMove();

        if (EventSystem.current.IsPointerOverGameObject() == false)
        {
            if (Input.GetMouseButtonDown(0) && isGameOver)
            {
                
                // A raycast with a zero direction returns whatever collider lies under the
                // cursor's world point, if any.
                RaycastHit2D hit = Physics2D.Raycast(BVController.CurrentCamera.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                
                if (hit && hit.collider.gameObject.name.Contains("BallSprite"))
                {
                   
                    GameObject exploder = Instantiate(exploder_prefab);
                    exploder.transform.parent = hit.collider.gameObject.transform.parent;
                    exploder.transform.position = hit.collider.gameObject.transform.position+new Vector3(0f,0.5f,0f);
                    exploder.GetComponent<AudioSource>().volume = Edata.VolSound();

                    exploder.GetComponent<Stero2D>().steroSide = SteroSide.LeftXRightY;
                    Destroy(exploder, 1f);
                    Destroy(hit.collider.gameObject);
                    AddScore();
                    AlphaManager.Up();
                }


               else
                {
                    // Clicking empty space, or any object whose name does not contain BallSprite,
                    // counts as a miss.
                    PlaySound(false);
                    AlphaManager.Down();
                }

            }
            
        }


        BVController.SetOffsetString0();
    }

    public void FollowMouseMove()
    {
        Vector2 localPos = Vector2.one;
        // Converts the mouse position into canvas-local coordinates so the crosshair's anchored
        // position follows the pointer.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, Input.mousePosition, canvas.worldCamera, out localPos);
        miaozhunjing_obj.anchoredPosition = localPos;


    }

    public void AddScore()
    {

        score += 5;
        PlaySound(true);
        TreatManager.LastGameScore = score;
        BVController.UI.SetScoreText(score.ToString());
    }


    /// <summary>
    /// Each step waits one second, then either ends the round or lowers the time and starts itself
    /// again as a new coroutine; 600 becomes 599 after the first second.
    /// </summary>
    public IEnumerator Timer()
    {
        yield return new WaitForSeconds(1);
        if (time_number <= 0)
        {
            print("game over");
            BVController.UI.OpenGameoverPanel("游戏结束");
            isGameOver = false;
            Cursor.visible = true;
        }
        else{
            time_number--;
            this.timeText.text = time_number.ToString();

            BVController.UI.SetTimeText(time_number.ToString());
            StartCoroutine(Timer());
            
        }
    }
    private void PlaySound(bool isGood)
    {
        if (isGood==true)
        {
            asHit.clip = ac_Sound;
        }
        else
        {
            asHit.clip = ac_Bad;
        }
        // Stopping first makes the clip restart from the beginning even if the previous sound is
        // still playing.
        asHit.Stop();
        asHit.Play();
    }
}
