using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Games._131DragonAndSnake.Scripts;
using UnityEngine;
using UnityEngine.UI;
using EyeYogaV2.Data;
using EyeYogaV2.Engine;
using Random = UnityEngine.Random;

public class RankMessage_2048
{
    public string LoginId { get; set; }
    public int Score { get; set; }

    public RankMessage_2048(string loginId, int score)
    {
        LoginId = loginId;
        Score = score;
    }
}

public class DragonAndSnakeGame : MonoBehaviour
{
    public static DragonAndSnakeGame Instance;

    private float gameTimeRemain;
    public float gameTime = 90;

    private bool running;

    public GameObject[] foodPrefabs; 
    private List<GameObject> foods = new List<GameObject>();

    public List<RoleMotor> roles = new List<RoleMotor>();

    public string[] allnames =
    {
        "杰克的糖果", "我叫小明", "么么哒哒", "漩涡鸣人", "最牛的星际宝贝", "ゞ糖宝宝シ", "あ莫式じ想念、", "リ丶灬尛坏坏＂",
        "oゞ夜色乄未央ぁ", "她城の梦＠　pind-", "丿星座灬天堂彡", "ζ↘~思恋", "☆@_⌒冰点", "じ☆ve乖乖", "じò ぴé迩じò ぴé莪",
        "花朵朵", "兔斯基是单眼皮--。", " 单纯的小孩纸。", "跟太阳说晚安℡", "ぃ伊丽莎白鼠", "王者第一刀", "瓦素小怪兽┑￣Д ￣┍"
    };

    private RoleUser user;
    private List<RoleAI> ais = new List<RoleAI>();
    
    private void Awake()
    {
        Debug.Log(" ----------- dragonandsnakegame Awake ------------ ");
        if (Instance == null)
        {
            Instance = gameObject.GetComponent<DragonAndSnakeGame>();
        }

        foodPrefabs = new GameObject[8];
        Debug.Log(foodPrefabs.Length);
        for (int i = 0; i < 8; i++)
        {
            foodPrefabs[i] = transform.GetChild(i).gameObject;
        }

        gameObject.SetActive(false);
    }

 
    private bool initUI = false;
    private Text lengthText;
    private Text gameTimeText;
    private Image skill0Image;
    private Image skill1Image;

    private void OnEnable()
    {
        if (!initUI)
        {
            var gameUI = transform.parent.Find("Canvas/gameui");
            lengthText = gameUI.Find("Length").GetComponent<Text>();
            gameTimeText = gameUI.Find("Time").GetComponent<Text>();
            skill0Image = gameUI.Find("Button_Tool0/Button").GetComponent<Image>();
            skill1Image = gameUI.Find("Button_Tool1/Button").GetComponent<Image>();
            myPosIcon = gameUI.Find("MIniMap/UserTag").GetComponent<RectTransform>();
            gameOverPanel = gameUI.Find("GameOver").gameObject;
            gameOverPanel.transform.Find("Button").GetComponent<Button>().onClick.AddListener(Leave);

            var ranks = gameUI.Find("Rank/Image");
            for (int i = 3; i <= 8; i++)
            {
                roleRankTexts[i - 3] = ranks.GetChild(i).GetComponent<Text>();
            }

            initUI = true;
        }

        string nickName;
        if (Loading.softWareType == (int)Loading.SoftWareType.DorraLor)
        {
            nickName = "Player";
        }
        else
        {
            nickName = AccountInfo.Account;
        }


        gameTimeRemain = gameTime;
        running = true;
        user = new RoleUser(PlayerPrefs.GetInt("dragonandsnake_roleIndex", 0), nickName,
            PlayerPrefs.GetInt("dragonandsnake_tool0Index", 0),
            PlayerPrefs.GetInt("dragonandsnake_tool1Index", 1));
        roles.Add(user.motor);
        roleRanks[user.motor] = roleRankTexts[0];
 
        roleRankTexts[0].text = user.motor.nickName.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text;
        roleRankTexts[0].color = Color.red;
        for (var i = 0; i < 5; i++)
        {
            var ai = new RoleAI();
            ais.Add(ai);
            roles.Add(ai.motor);
            roleRanks[ai.motor] = roleRankTexts[i + 1];
            roleRankTexts[i + 1].text = ai.motor.nickName.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text;
            roleRankTexts[i + 1].color = Color.black;
        }

        StartCoroutine("Rank");

        for (var i = 0; i < 30; i++)
        {
            Random.InitState((int)(DateTime.Now.Ticks + i * i));
            var index = Random.Range(0, foodPrefabs.Length);
            var pos = new Vector3((1 - Random.Range(0.0f, 1.0f) * 2) * 250, (1 - Random.Range(0.0f, 1.0f) * 2) * 250, 0);

            var food = Instantiate(
                foodPrefabs[index],
                pos, Quaternion.identity,
#if IS_UNITY_5_3
                    transform);
#else
                transform);
#endif
            food.transform.localEulerAngles = new Vector3(0, 0, Random.Range(0.0f, 360.0f));
            food.name = foodPrefabs[index].name;
            food.SetActive(true);
            food.transform.localScale = Vector3.one * (0.1f + Random.Range(0.0f, 1.0f) * 0.05f);
        
            foods.Add(food);
        }

        StartCoroutine("Start");
    }

    

    private IEnumerator Start()
    {
        while (running)
        {
            if (transform.childCount < 210)
            {
                Random.InitState((int)DateTime.Now.Ticks);
                var index = Random.Range(0, foodPrefabs.Length);
                var pos = new Vector3((1 - Random.Range(0.0f, 1.0f) * 2) * 250, (1 - Random.Range(0.0f, 1.0f) * 2) * 250,
                    0);

                var food = Instantiate(
                    foodPrefabs[index],
                    pos, Quaternion.identity,
#if IS_UNITY_5_3
                        transform);
#else
                    transform);
#endif
                food.transform.localEulerAngles = new Vector3(0, 0, Random.Range(0.0f, 360.0f));
                food.name = foodPrefabs[index].name;
                food.SetActive(true);
                food.transform.localScale = Vector3.one * (0.1f + Random.Range(0.0f, 1.0f) * 0.05f);

                foods.Add(food);
            }

            yield return new WaitForSeconds(2f);
        }
    }

    private Text[] roleRankTexts = new Text[6];
    private Dictionary<RoleMotor,Text> roleRanks = new Dictionary<RoleMotor,Text>();
    private IEnumerator Rank()
    {
        while (running)
        {
            yield return new WaitForSeconds(3f);
            roles.Sort((a,b) => b.targetNodeCount.CompareTo(a.targetNodeCount));
            for (int i = 0; i < roles.Count; i++)
            {
                roleRanks[roles[i]].GetComponent<RectTransform>().DOAnchorPosY(95 - 40 * (i + 1), 0.5f);
            }
            
        }
    }

    private RectTransform myPosIcon;
    private void Update()
    {
        if (!running) return;


        user.Update();
        foreach (var ai in ais)
        {
            ai.Update();
        }

        var minute = Mathf.FloorToInt(gameTimeRemain / 60);
        var second = Mathf.FloorToInt(gameTimeRemain - minute * 60);
        gameTimeText.text = $"{minute:00}:{second:00}";
        lengthText.text = user.motor.targetNodeCount.ToString();
        
        myPosIcon.anchoredPosition =
            new Vector2(user.motor.head.position.x + 300, user.motor.head.position.y + 300) / 3;
        
        skill0Image.fillAmount = user.motor.skill0.CdRemain / user.motor.skill0.Cd;
        skill1Image.fillAmount = user.motor.skill1.CdRemain / user.motor.skill1.Cd;

        gameTimeRemain -= Time.deltaTime;
        //倒计时结束,游戏结束
        if (gameTimeRemain <= 0)
        {
            GameOver();
        }
    }

    private GameObject gameOverPanel;

    /// <summary>
    /// 最终获奖等级
    /// 1 - 20 没有奖状
    /// 20 - 40 1等
    /// 40 - 60 1,2等
    /// 60 - 80 1,2,3等
    /// 执行时机 游戏时间结束
    /// </summary>
    private void GameOver()
    {
        running = false;

        if (user.motor.targetNodeCount > 20)
        {
            gameOverPanel.transform.GetChild(1).gameObject.SetActive(true);
            if (user.motor.targetNodeCount > 40)
            {
                gameOverPanel.transform.GetChild(2).gameObject.SetActive(true);
                if (user.motor.targetNodeCount > 60)
                {
                    gameOverPanel.transform.GetChild(3).gameObject.SetActive(true);
                }
            }
        }

        var rank = 1;
        for (var i = 0; i < roles.Count; i++)
        {
            if (roles[i] == user.motor) rank = i + 1;
        }
        
        gameOverPanel.transform.Find("Text").GetComponent<Text>().text = rank.ToString();

        gameOverPanel.transform.Find("Text (1)").GetComponent<Text>().text =
            TipsController.Text("最终长度") + user.motor.targetNodeCount.ToString();

        gameOverPanel.SetActive(true);
    }

    void Leave()
    {
        for (var i = roles.Count - 1; i >= 0; i--)
        {
            Destroy(roles[i].gameObject);
            roles.RemoveAt(i);
        }

        user = null;
        for (var i = ais.Count - 1; i >= 0; i--)
        {
            ais.RemoveAt(i);
        }

        for (var i = foods.Count - 1; i >= 0; i--)
        {
            if (foods[i] != null) Destroy(foods[i]);
            foods.RemoveAt(i);
        }

        SceneManager.unload_current_scence_assets();
        
        transform.parent.Find("Canvas/lobby").gameObject.SetActive(true);
        transform.parent.Find("Canvas/gameui").gameObject.SetActive(false);
        for (var i = 1; i <= 3; i++)
        {
            gameOverPanel.transform.GetChild(i).gameObject.SetActive(false);
        }
        gameOverPanel.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    public void ChangeColor(SpriteRenderer render, Color color, float time, float delay = 0.0f)
    {
        StartCoroutine(StartChangeColor(render, color, time, delay));
    }
    
    IEnumerator StartChangeColor(SpriteRenderer render, Color color, float time, float delay = 0.0f)
    {
        yield return new WaitForSeconds(delay);
        if (render != null)
        {
            var colorOffest = (color - render.color) / time;

            while (time > 0)
            {
                if (render == null) break;
                render.color += colorOffest * Time.deltaTime;
                time -= Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
        }
    }
    
    public BaseStatus CloneStatus(BaseStatus baseStatus)
    {
        return new BaseStatus()
        {
            moveSpeed = baseStatus.moveSpeed,
            rotateSpeed = baseStatus.rotateSpeed,
            canMove = baseStatus.canMove,
            canRotate = baseStatus.canRotate,
            canUseSkill = baseStatus.canUseSkill,
            eatRa = baseStatus.eatRa,
            isInvinclbe = baseStatus.isInvinclbe
        };
    }
}
