/*
 * Runs the cannon level game. Awake sets up the shared UI and camera, and Start hides every ball
 * under ballGroup and reveals a random set sized to the level number. Bullets report hits through
 * AddScore and CheckNextGame, and the cannon reports spent shots through ReducePaodan. The next
 * level starts when no balls are left, and the game-over panel opens when the ten shots run out.
 */
using EyeYogaV2.Engine;
using JALLERO.Stero;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Tss_001_MainControl : MonoBehaviour {

    public int score;

    /// <summary>
    /// Current level: it starts at 1, is raised by NextGame and also sets how many balls are shown.
    /// </summary>
    public int guangakaNumber;

    public Text paodanText;

    /// <summary>
    /// Shots left; set to 10 at start and refilled on each level clear.
    /// </summary>
    public int PaodanNumber;

   
    [Tooltip("初始设定彩蛋数")]
    private int display_num=1;

    public GameObject blackPannel;
    public GameObject ballGroup;

    /// <summary>
    /// Filled by SetGroup with every child of ballGroup; the indexes from GetRandomSequence point
    /// into it.
    /// </summary>
    public List<GameObject> ballArray;

    public List<Transform> nowArray;

    private int[] testArray;

    public GameObject helpTips;

    public Stero2D Paotong1;
    public Stero2D Paotong2;
    public Stero2D Paotong3;

    public Transform RoleTrans;

    private void Awake()
    {
        BVController.InitUI();
        BVController.UI.SetAllEnables(true);
        BVController.UI.SetScoreText(score.ToString());
        BVController.UI.EnableTimeText = false;
        BVController.UI.EnableArrowPad = false;
        BVController.UI.EnableFusionPad = false;

        BVController.ChangeTreatToCurrent();


        BVController.UI.CloseTTSParamRect();

        BVController.CurrentCamera.transform.position = new Vector3(0f, 1f, -10f);

        // Screens narrower than 16:10 get orthographic size 6 and moved positions for the cannons,
        // the balls and the character.
        if (Screen.width / (float)Screen.height < 1.6f)
        {
            SteroController.SetOrthographicSize(6f);
            Paotong1.transform.position = new Vector3(-3.86f, -4.12f, 0);
            Paotong2.transform.position = new Vector3(-4.1f, -4.18f, 0);
            ballGroup.transform.position = new Vector3(0.36f, 0.36f, 0);
            RoleTrans.position = new Vector3(4.5f, -4.14f, 0);
            
        }

    }


    // Use this for initialization
    void Start () {
        score = 0;
        BVController.UI.SetScoreText(score.ToString());
        guangakaNumber = 1;
        BVController.UI.SetGuanKaText(guangakaNumber.ToString());
        PaodanNumber = 10;
        paodanText.text = (PaodanNumber ).ToString();

        blackPannel.SetActive(false);
        SetGroup();
        ToShowMerroy();

        
        
        BVController.StartTime();
        AlphaManager.StartDownTime();
        BVController.CurrentCamera.GetComponent<AudioSource>().volume = Edata.VolBGM();

        TreatManager.LastGameScore = 0;
       
        BVController.SetOffsetString0();

        Paotong1.steroSide = SteroSide.LeftAndRight;
        Paotong2.steroSide = SteroSide.LeftAndRight;
        Paotong3.steroSide = SteroSide.LeftAndRight;
    }
	
	// Update is called once per frame
	void Update () {
        bool spaceDown = Input.GetKeyDown(KeyCode.Space);
        BVController.SetOffsetString0();

    }


    public void SetGroup()
    {
       
        foreach( Transform t in ballGroup.transform)
        {
            t.gameObject.SetActive(false);
            ballArray.Add(t.gameObject);

        }
    }

    internal void ToShowMerroy()
    { 
        // Caps the count at the number of balls, so any level past the ball count shows every
        // ball.
        if(display_num> ballArray.Count)
        {
            display_num=  ballArray.Count;
            
        }
        
        testArray = GetRandomSequence(ballArray.Count, display_num);

        for (int i=0;i<display_num;i++)
        {
            ballArray[testArray[i]].SetActive(true);
        }

    }

    /// <summary>
    /// Draws count distinct indexes from 0 to total-1: each pick is swapped out for the last unused
    /// value and the range shrinks. For total 4 and count 2, picking 1 gives Pnum 0,3,2,3 with
    /// range 2, and picking 2 next gives the result 1,2.
    /// </summary>
    private int[] GetRandomSequence(int total, int count)
    {
        int[] Pnum = new int[total]; //数组长度决定了随机数的范围，默认从0开始
        int[] QSZX = new int[count]; //数量决定了数组长度，最终要提取的随机数数量
        int IDX; //用来暂存产生的随机数，
        int Range = total - 1; //决定Random范围
        for (int i = 0; i < total; i++)
        {
            Pnum[i] = i;
        }
        Range = total - 1;
        for (int i = 0; i < count; i++)
        {
            IDX = Random.Range(0, Range + 1);
            QSZX[i] = Pnum[IDX];
            Pnum[IDX] = Pnum[Range];
            Range--;
        }
        return QSZX;
    }

    public void AddScore()
    {
        // Each hit is worth 5 points, and the total is also published to
        // TreatManager.LastGameScore.
        score += 5;
        TreatManager.LastGameScore = score;
        BVController.UI.SetScoreText(score.ToString());
        
        AlphaManager.Up();
    }

    public void ReducePaodan()
    {
        PaodanNumber--;
        paodanText.text = (PaodanNumber ).ToString();
        if (PaodanNumber <= 0)
        {
            StartCoroutine(GameOver());
        }
    }

    public IEnumerator GameOver()
    {
        // The cannon fires only while this flag is 1, so clearing it at once stops firing during
        // the two-second wait.
        PlayerPrefs.SetInt("tss_001_gameover", 0);
        yield return new WaitForSeconds(2f);
        BVController.UI.OpenGameoverPanel("游戏结束");
    }

  

    public void CheckNextGame()
    {
        nowArray.Clear();

        // Passing false returns only active transforms, ballGroup itself included, so a count of 1
        // means every ball is hidden.
        foreach (Transform t in ballGroup.GetComponentsInChildren<Transform>(false))
        {
            nowArray.Add(t);
        }

        if (nowArray.Count <= 1)
        {
            StartCoroutine( NextGame());
            // Shots are refilled at once, while the level change waits inside NextGame.
            PaodanNumber = 10;
            paodanText.text = PaodanNumber.ToString();
        }
    }

    /// <summary>
    /// After one second a black panel covers the field for two seconds, while the level rises and
    /// that many new balls appear. Level 3, for example, shows 3 balls.
    /// </summary>
    public IEnumerator  NextGame()
    {
        
        yield return new WaitForSeconds(1f);
        blackPannel.SetActive(true);
        yield return new WaitForSeconds(2f);
        guangakaNumber++;
        BVController.UI.SetGuanKaText(guangakaNumber.ToString());
        display_num = guangakaNumber;
        ToShowMerroy();
        blackPannel.SetActive(false);

    }
}
