/*
 * Drives a ball that runs forward without end. Awake sets the volumes, buttons and loss panel and
 * publishes the instance in ins, and Start resets speed, score and camera through BVController.
 * Each Update follows the mouse while isShowMouse is false, or otherwise steers from the side
 * buttons or the Horizontal axis. It then raises speed with caps that depend on distance, writes
 * the score from z and clamps x to ±4.4. LateUpdate keeps the camera behind the player and spins
 * the ball model, and the Bridging and Barrier triggers reach AddBridging and ShowFloat through
 * ins.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;

/// <summary>
/// 玩家身体控制脚本
/// UI控制进入到这里面来
/// </summary>
public class player : MonoBehaviour {

    public UIAction uiAction;
    //失败游戏对象
    public Wujinxiaoqiu_Float gameOver;

    //单例模式
    public static player ins;
    /// <summary>
    /// Captured in Awake; Restart moves the player back here.
    /// </summary>
    private Vector3 originPos;
    [Header("摄像机")]
    public Transform Cam;
    public Transform xiaoqiu;
    [Header("左右移动速度")]
    public float speed = 10f;
    [Header("转弯速度")]
    public float turnSpeed = 4f;

    public Button illustrateBtn;
    public Button backBtn;
    public Wujinxiaoqiu_IllustrateWin illustrateWin;
    public int score;
    public Text TotalScoreText;
    public Wujinxiaoqiu_ButtonEvent leftBtn;
    public Wujinxiaoqiu_ButtonEvent rightBtn;

    //存储障碍物
    public List<GameObject> BarrierList = new List<GameObject>();
    public GameObject BarrierPrefab;

    public AudioSource musicBg;//背景音乐
    public AudioClip lose;//音效
    public AudioSource musicSound;

    public Canvas canvasbg;

    /// <summary>
    /// Z thresholds for the speed caps in Update: below 500 speed is capped at 30, below 1000 at 40
    /// and below 1500 at 50; past 1500 it grows without a cap.
    /// </summary>
    private float disIndex1 = 500;//距离触发节点1
    private float disIndex2 = 1000;//距离触发节点2
    private float disIndex3 = 1500;//距离触发节点3
    /// <summary>
    /// Gap between the clicked world point and the player, so mouse following keeps the grab point
    /// instead of jumping to the cursor.
    /// </summary>
    private Vector3 offset;
    //是否显示鼠标
    private bool isShowMouse = true;

    //是否在启动灰色特效
    private bool isOpenFog = false;

    //当前桥节索引 从0开始
    public int curIndex = 0;
    //滑动时鼠标的位置
    private Vector3 newPosition;
    public void Awake()
    {
        musicBg.volume = uiAction.sound_music;
        musicSound.volume = uiAction.sound_sound;
        // Awake runs before OnEnable turns fog on, so the scene's own fog setting is saved here
        // for OnDisable and OnDestroy to restore.
        isOpenFog = RenderSettings.fog;
        isShowMouse = false;
        SetMouseShow();
        //开始游戏的时候隐藏说明面板
        //为了有更高的性能，FALSE代表gameOject上所有的脚本和所有的组件关闭掉了，所以性能更高
        illustrateWin.gameObject.SetActive(false);
        originPos = transform.position;
        // Other scripts reach this player only through ins, so it must be set before any trigger
        // fires.
        ins = this;
        //在初始化游戏的时候将游戏对象的信息传递给gameOver游戏对象
        gameOver.Init(uiAction);
        // Listeners are added in Awake, so Restart, which reruns Start, does not register them
        // twice.
        illustrateBtn.onClick.AddListener(() => { illustrateWin.gameObject.SetActive(true); });  
        backBtn.onClick.AddListener(() => { uiAction.BackMainGame(); });

        
    }
    void Start () {
        JALLERO.Stero.SteroController.gameType = 2;
        BVController.StartTime();
        BVController.ChangeTreatToCurrent();
        // Switches the shared camera to perspective with a 10-degree downward tilt and points the
        // background canvas at it from 100 units away.
        BVController.CurrentCamera.orthographic = false;
        BVController.CurrentCamera.transform.localEulerAngles = new Vector3(10, 0, 0);
        canvasbg.worldCamera = BVController.CurrentCamera;
        canvasbg.planeDistance = 100;
        // Cam is replaced by BVController's ZERO transform, so LateUpdate moves that object, not
        // the one assigned in the Inspector.
        Cam = BVController.ZERO.transform;
        // These values override the field defaults of 10 and 4 on every Start and Restart.
        speed = 6;
        turnSpeed = 6;
        score = 0;
        Cam.position = new Vector3(0, 4.5f, -15);
        TotalScoreText.text = score.ToString();
        musicBg.Play();
        BVController.UI.SetScoreText(score.ToString());
    }

    private void OnDisable()
    {
        RenderSettings.fog = isOpenFog;
    }
    private void OnEnable()
    {
        //雾化只能运行的时候发生效果
        RenderSettings.fog = true;
    }

    private void OnDestroy()
    {
        //为了避免影响别的游戏
        RenderSettings.fog = isOpenFog;
    }
    /// <summary>
    /// 游戏重新开始
    /// </summary>
    public void Restart()
    {
        //还原鼠标显示
        this.isShowMouse = false;
        SetMouseShow();
        transform.position = originPos;
        // Rerunning Start resets speed, score, camera and music; time is then unfrozen because
        // Barrier sets timeScale to 0.
        Start();
        //游戏开始
        if (Time.timeScale != 1)
        {
            Time.timeScale = 1;
        }
    }

    private void LateUpdate()
    {
        // Keeps the camera at height 4.5 and 5 units behind on z; running in LateUpdate uses the
        // position Update has already moved.
        Cam.position = new Vector3(transform.position.x, 4.5f, transform.position.z - 5);
        //转动小球
        xiaoqiu.Rotate(-Vector3.up, speed * Time.deltaTime * 20);
    }

    /// <summary>
    /// 显示游戏结束的界面
    /// </summary>
    public void ShowFloat()
    {
        // Besides stopping music and playing the lose clip, setting isShowMouse to true puts
        // Update into button and keyboard steering.
        musicBg.Stop();
        //让GameOver游戏对象显示
        gameOver.gameObject.SetActive(true);
        musicSound.PlayOneShot(lose);
        isShowMouse = true;
        SetMouseShow();
    }
    public void AddBridging()
    {
        // A segment is spawned only when curIndex exceeds BarrierList.Count; with an empty list,
        // the first trigger (curIndex 1) places one at local z 480 + 1000 = 1480. The clone is not
        // added to the list, so each later trigger spawns another.
        if (curIndex > BarrierList.Count)
        {
            //在指定位置创建游戏对象
            GameObject go = Instantiate(BarrierPrefab);
            // Sharing the template's parent means the local rotation, scale and position below are
            // set in the same space as the prefab.
            go.transform.SetParent(BarrierPrefab.transform.parent);
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localScale = new Vector3(10, 1, 1000);
            go.transform.localPosition = new Vector3(0, 0, 480 + curIndex * 1000);
            go.SetActive(true);

        }
    }

    public void SetMouseShow()
    {
   
    }
    // Update is called once per frame
    void Update()
    {
        // Reading the volumes every frame lets changes to the uiAction settings apply at once.
        musicBg.volume = uiAction.sound_music;
        musicSound.volume = uiAction.sound_sound;
        float xOffset = 0;
        if (Input.GetMouseButtonDown(0))
        {
            SetMouseShow();
            // The click is projected 10 units in front of the camera before the offset is taken.
            offset = BVController.CurrentCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10)) - transform.position;
        }

        if (!isShowMouse)
        {
            // Only the x of this target is used, by the Lerp further down.
            newPosition = BVController.CurrentCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10)) - offset;
        }
        else
        {
            if (leftBtn.isClick)
            {
                xOffset = -1;
            }
            else if (rightBtn.isClick)
            {
                xOffset = 1;
            }
            else
            {
                //存储水平方向上的分量
                xOffset = Input.GetAxis("Horizontal");
            }
            // Turns the -1..1 input into a sideways step for this frame; with turnSpeed 6 at 60
            // fps, full input moves 0.1 units.
            xOffset = xOffset * turnSpeed * Time.deltaTime;
        }

        
        //前进速度加快
        speed += Time.deltaTime * 0.5f;
        // Speed rises by 0.5 per second, and the cap applied depends on which z band the player is
        // in.
        if (transform.position.z < disIndex1)
        {
            if (speed > 30)
            {
                speed = 30;
            }
        }
        else if (transform.position.z < disIndex2)
        {
            if (speed > 40)
            {
                speed = 40;
            }
        }
        else if (transform.position.z < disIndex3)
        {
            if (speed > 50)
            {
                speed = 50;
            }
        }
        //显示当前UI
        score = (int)Math.Floor(transform.position.z);
        TotalScoreText.text = score.ToString();
        BVController.UI.SetScoreText(score.ToString());
        //UI控制按钮
        if (isShowMouse)
        {
            //跟随键盘移动的自动方向移动
            transform.Translate(xOffset, 0, speed * Time.deltaTime);
        }
        else
        {
            // Moves x a 3·deltaTime share of the way toward the mouse target and keeps y and z,
            // then moves forward separately.
            transform.position = Vector3.Lerp(transform.position, new Vector3(newPosition.x, transform.position.y, transform.position.z), Time.deltaTime * 3);
            transform.Translate(0, 0, speed * Time.deltaTime);
        }
        //边界检测
        if (transform.position.x < -4.4f)
        {
            //检测边界位置
            transform.position = new Vector3(-4.4f, transform.position.y, transform.position.z);
        }
        // With the check above, this keeps x within -4.4..4.4 whichever movement branch ran.
        if (transform.position.x > 4.4f)
        {
            //检测边界位置
            transform.position = new Vector3(4.4f, transform.position.y, transform.position.z);
        }
       
    }

}
