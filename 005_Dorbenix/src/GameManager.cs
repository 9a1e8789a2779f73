/*
 * Runs a puzzle in which nodes joined by bridges are dragged until no two bridges cross. InitLevel
 * reads the saved level from LevelConfig, spawns one DragItem per point and one LineDrawer per
 * distinct node pair, and gives each DragItem the DragEnd callback. Every frame, and again after
 * each drag, RefreshLinesStatus tests every ordered pair of bridges with TryGetIntersectPoint,
 * recolours bridges and node midpoints by crossing count, and returns the total. DragEnd spends
 * one step and shows a win when that total is zero, or a loss when no steps remain; ContinueGame
 * then rebuilds the board through InitLevel.
 */
using JALLERO.Stero;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A draggable node that follows the pointer inside a fixed rectangle and reports the end of each
/// drag to whatever callback GameManager installed.
/// </summary>
public class DragItem : MonoBehaviour, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// 中点图片
    /// </summary>
    [SerializeField]
    private Image midPoint;

    /// <summary>
    /// 颜色对应的精灵数组 0:灰色 1:黄色 2:红色
    /// </summary>
    [SerializeField]
    Sprite[] colorSprites;

    /// <summary>
    /// Set through SetDragEndAction; if it is null, the end of a drag is ignored.
    /// </summary>
    private Action<PointerEventData> _dragEndAction;

    //节点
    private RectTransform _rectTransform;

    void Start()
    {
        // OnDrag relies on this cached RectTransform.
        _rectTransform = transform.GetComponent<RectTransform>();
    }
    
    /// <summary>
    /// 设置中间节点的颜色
    /// </summary>
    /// <param name="colorValue">0灰 1黄 2红</param>
    public void SetMidPointColor(int colorValue)
    {
        // The value is a node's crossing score from RefreshLinesStatus, so 3 or more shares sprite
        // index 2 with 2; a negative value matches no branch and leaves the sprite unchanged.
        if (colorValue == 0)
            midPoint.sprite = colorSprites[0];
        else if (colorValue == 1)
            midPoint.sprite = colorSprites[1];
        else if (colorValue > 1)
            midPoint.sprite = colorSprites[2];
    }

    public void SetDragEndAction(Action<PointerEventData> action)
    {
        _dragEndAction = action;
    }

    //拖拽中监听
    public void OnDrag(PointerEventData data)
    {
        // The mouse position is converted with the same camera that Awake in GameManager assigns
        // to the canvas, then z is flattened to 0.
        Vector3 pos = BVController.CurrentCamera.ScreenToWorldPoint(Input.mousePosition);
        //x轴移动范围 -600-600
        _rectTransform.position = new Vector3(pos.x, pos.y, 0);
        // Clamping runs after the move and works in anchored coordinates, e.g. a drag to anchored
        // x 750 is pulled back to 600 with y kept.
        if (_rectTransform.anchoredPosition3D.x > 600)
        {
            _rectTransform.anchoredPosition3D = new Vector3(600, _rectTransform.anchoredPosition3D.y, 0);
        }
        else if (_rectTransform.anchoredPosition3D.x < -600)
        {
            _rectTransform.anchoredPosition3D = new Vector3(-600, _rectTransform.anchoredPosition3D.y, 0);
        }

        //y轴移动范围 -400-400
        if (_rectTransform.anchoredPosition3D.y < -400)
        {
            _rectTransform.anchoredPosition3D = new Vector3(_rectTransform.anchoredPosition3D.x, -400, 0);
        }
        else if (_rectTransform.anchoredPosition3D.y > 400)
        {
            _rectTransform.anchoredPosition3D = new Vector3(_rectTransform.anchoredPosition3D.x, 400, 0);
        }
    }

    //拖拽结束监听
    public void OnEndDrag(PointerEventData eventData)
    {
        // In GameManager this is DragEnd, so every finished drag costs one step.
        _dragEndAction?.Invoke(eventData);
    }
}
public class GameManager : MonoBehaviour
{

    public Canvas canvas;
    #region 游戏必要夸克

    [SerializeField] private UIAction uiAction;
    [SerializeField] private LevelConfig levelConfig;
    [SerializeField] private GameObject dragItemClone;
    [SerializeField] private GameObject lineDrawerClone;
    [SerializeField] private Transform levelPanel;
    [SerializeField] private Transform recoveryRoot;
    [SerializeField] private Material[] materials;
    [SerializeField] private Text stepNumberText;
    [SerializeField] private GameObject resultPanel;
    [SerializeField] private Text resultTitleText;
    [SerializeField] private Button resultBtn;
    [SerializeField] private Text resultBtnText;
    [SerializeField] private GameObject explainPanel;
    [SerializeField] private Button explainBtn;
    [SerializeField] private Button returnBtn;
    [SerializeField] private Text levelText;
    #endregion
    
    /// <summary>
    /// 剩余步数
    /// </summary>
    private int currentStepNumber;
    
    /// <summary>
    /// 当前关卡
    /// </summary>
    private int CurrentLevel
    {
        get
        {
            // With no saved key, GetInt returns 0, so a first run starts at level 0, shown as
            // level 1.
            return PlayerPrefs.GetInt("CurrentLevel");
        }
        set
        {
            PlayerPrefs.SetInt("CurrentLevel", value);
        }
    }

    //桥链路
    private Dictionary<int,LineDrawer> _lineDrawers = new Dictionary<int,LineDrawer>();
    //动态生成的克隆对象  节点 + 桥
    private List<GameObject> _cloneObjs = new List<GameObject>();
    
    /// <summary>
    /// Button listeners are wired once here, because InitLevel is called again on every restart.
    /// </summary>
    private void Awake()
    {
        resultBtn.onClick.AddListener(ContinueGame);
        explainBtn.onClick.AddListener(() =>
        {
            explainPanel.SetActive(true);
        });
        returnBtn.onClick.AddListener(() =>
        {
            uiAction.BackMainGame();
        });
        
        // The canvas and DragItem.OnDrag must share one camera so pointer-to-world conversion
        // matches the rendered UI.
        GetComponent<Canvas>().worldCamera = BVController.CurrentCamera;
    }
    
    private void Start()
    {
        // The board is built first; the audio and BVController setup after it do not depend on it.
        InitLevel();
        GetComponent<AudioSource>().volume = uiAction.sound_music;
        SteroController.gameType = 0;
        
        BVController.StartTime();
        BVController.GameCanvas = canvas;
        BVController.ChangeTreatToCurrent();
    }
    
    /// <summary>
    /// 初始化关卡
    /// </summary>
    private void InitLevel()
    {
        // Reset runs in order: clear the bridge map, detach and destroy the old clones, then spawn
        // the level.
        _lineDrawers.Clear();
        //清除所有物体
        for (int i = 0; i < _cloneObjs.Count; i++)
        {
            // Destroy is deferred to the end of the frame, so the old node is moved out of
            // levelPanel first; otherwise childCount and GetChild below would still see it in this
            // frame.
            _cloneObjs[i].transform.SetParent(recoveryRoot);
            Destroy(_cloneObjs[i]);
        }

        _cloneObjs.Clear();
        resultPanel.SetActive(false);
        // A saved index past the last configured level wraps back to level 0.
        if (CurrentLevel >= levelConfig.levelDatas.Length)
        {
            CurrentLevel = 0;
        }

        uiAction.SetGuanKaText((CurrentLevel + 1).ToString());
        levelText.text = $"第{ (CurrentLevel + 1)}关";
        // 实例化节点
        LevelData018 levelData018 = levelConfig.levelDatas[CurrentLevel];
        currentStepNumber = levelData018.stepNumber;
        SetResidueStepNumberText();
        for (int i = 0; i < levelData018.pointDatas.Length; i++)
        {
            //实例化节点
            GameObject dragItem = Instantiate(dragItemClone, levelPanel);
            dragItem.transform.localScale = Vector3.one;
            // Nodes are the only objects spawned directly under levelPanel, so child index i
            // matches pointDatas index i, and bridge indexes refer to both.
            dragItem.GetComponent<RectTransform>().anchoredPosition3D = levelData018.pointDatas[i].pointPos;
            dragItem.GetComponent<DragItem>().SetDragEndAction(DragEnd);
            dragItem.SetActive(true);
            _cloneObjs.Add(dragItem);
        }

        for (int i = 0; i < levelPanel.childCount; i++)
        {
            // bridgeIndexes is a comma-separated list of node indexes; each entry must parse as an
            // int.
            string[] pointBridge = levelData018.pointDatas[i].bridgeIndexes.Split(',');
            for (int j = 0; j < pointBridge.Length; j++)
            {
                // The pair is sorted so the bridge 1–3 gives the key "13" whether it is listed on
                // node 1 or on node 3, and so it is created only once.
                List<int> str = new List<int>{ i, int.Parse(pointBridge[j]) };
                str.Sort();

                string a = string.Join("", str.ToArray());

                if(!_lineDrawers.ContainsKey(a.GetHashCode()))
                {
                    //实例化桥
                    GameObject lineDrawer = Instantiate(lineDrawerClone, levelPanel.GetChild(i));
                    lineDrawer.transform.localScale = Vector3.one;
                    lineDrawer.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                    lineDrawer.GetComponent<LineDrawer>().targetPoint = levelPanel.transform.GetChild(int.Parse(pointBridge[j]));
                    lineDrawer.gameObject.SetActive(true);
                    _cloneObjs.Add(lineDrawer);
                    
                    //添加到桥链路
                    _lineDrawers.Add(a.GetHashCode(), lineDrawer.GetComponent<LineDrawer>());
                }
            }
        }
    }

    /// <summary>
    /// Each drag costs one step, then a win is checked before a loss; with 1 step left, a drag that
    /// removes the last crossing wins rather than fails.
    /// </summary>
    private void DragEnd(PointerEventData eventData)
    {
        currentStepNumber--;
        SetResidueStepNumberText();
        if (RefreshLinesStatus() == 0)
        {
            //全绿
            ShowResult(true);
        }
        else
        {
            // Only reached while crossings remain, so the result is a loss when the steps run out.
            if (currentStepNumber <= 0)
            {
                //过关失败
                ShowResult(false);
            }
        }
    }

    /// <summary>
    /// The texts are built before CurrentLevel is incremented, so they name the level just played;
    /// the saved increment makes the next InitLevel load the next level.
    /// </summary>
    private void ShowResult(bool isWin)
    {
        uiAction.OpenLevelCompletePanel(ContinueGame,isWin ? "闯下一关" : "重玩",$"第{CurrentLevel + 1}关，" + (isWin ? "恭喜闯关成功!" : "闯关失败!"),isWin);
        resultTitleText.text = $"第{(CurrentLevel + 1)}关，" + (isWin ? "恭喜闯关成功!" : "闯关失败!");
        resultBtnText.text = isWin ? "闯下一关" : "重玩";
        if (isWin)
            CurrentLevel++;
    }

    /// <summary>
    /// On a win, CurrentLevel was already advanced, so this loads the next level; on a loss it
    /// reloads the same one.
    /// </summary>
    private void ContinueGame()
    {
        InitLevel();
        resultPanel.SetActive(false);
        // The button label set in ShowResult tells a loss apart from a win here.
        if (resultBtnText.text == "重玩")
            uiAction.ReplayGame();
    }

    /// <summary>
    /// Runs every frame so bridge and node colours follow nodes during a drag, not only when it
    /// ends.
    /// </summary>
    private void Update()
    {
        //刷新路线状态
        RefreshLinesStatus();
    }

    /// <summary>
    /// 刷新路线状态
    /// </summary>
    /// <returns>total</returns>
    private int RefreshLinesStatus()
    {
        // Each crossing pair is counted once from each side, so total is twice the number of
        // crossing pairs; only zero means the board is solved.
        int total = 0;
        if (_lineDrawers.Count > 0)
        {
            // Holds each node's score, built up from the bridges that touch it.
            Dictionary<DragItem, int> dragItem_Value = new Dictionary<DragItem, int>();
            foreach (var step1 in _lineDrawers.Keys)
            {
                int count = 0;//存储当前桥链条交叉数

                foreach (var step2 in _lineDrawers.Keys)
                {
                    if(step1 != step2 && TryGetIntersectPoint(_lineDrawers[step1].transform.position,_lineDrawers[step1].targetPoint.position,_lineDrawers[step2].transform.position,_lineDrawers[step2].targetPoint.position))
                        count++;
                }

                //存储当前链条节点
                if(!dragItem_Value.ContainsKey(_lineDrawers[step1].transform.parent.GetComponent<DragItem>()))
                    dragItem_Value.Add(_lineDrawers[step1].transform.parent.GetComponent<DragItem>(), 0);
                // Both ends start at 0, so nodes whose bridges have no crossings still get the
                // index-0 sprite.
                if(!dragItem_Value.ContainsKey(_lineDrawers[step1].targetPoint.GetComponent<DragItem>()))
                    dragItem_Value.Add(_lineDrawers[step1].targetPoint.GetComponent<DragItem>(), 0);
                
                // A bridge crossed once adds 1 to both end nodes, and one crossed more often adds
                // 2. A node with two bridges each crossed once thus scores 2 and gets sprite index
                // 2.
                if (count == 0)
                {
                    _lineDrawers[step1].GetComponent<LineRenderer>().material = materials[0];
                }
                else if (count == 1)
                {
                    _lineDrawers[step1].GetComponent<LineRenderer>().material = materials[1];
                    dragItem_Value[_lineDrawers[step1].transform.parent.GetComponent<DragItem>()] += 1;
                    dragItem_Value[_lineDrawers[step1].targetPoint.GetComponent<DragItem>()] += 1;
                }
                else
                {
                    _lineDrawers[step1].GetComponent<LineRenderer>().material = materials[2];
                    dragItem_Value[_lineDrawers[step1].transform.parent.GetComponent<DragItem>()] += 2;
                    dragItem_Value[_lineDrawers[step1].targetPoint.GetComponent<DragItem>()] += 2;
                }

                total += count;
            }

            //设置中心点颜色
            foreach (var key in dragItem_Value.Keys)
            {
                // This runs after all bridges are summed, so each node's sprite reflects every
                // bridge that touches it.
                key.SetMidPointColor(dragItem_Value[key]);
            }
        }

        return total;
    }

    /// <summary>
    /// 设置剩余步数文本
    /// </summary>
    private void SetResidueStepNumberText()
    {
        // Called from InitLevel and DragEnd after each change to currentStepNumber.
        stepNumberText.text = "剩余步数：" + currentStepNumber.ToString();
    }

    /// <summary>
    /// 判断两个线段是否相交
    /// </summary>
    /// <param name="a">起点A</param>
    /// <param name="b">终点B</param>
    /// <param name="c">起点C</param>
    /// <param name="d">终点D</param>
    /// <returns>是否相交</returns>
    private bool TryGetIntersectPoint(Vector3 a, Vector3 b, Vector3 c, Vector3 d)
    {
        // 定义ε=1e-6，处理浮点精度问题
        const double epsilon = 1e-6;

        // 计算基础向量
        Vector3 ab = b - a;     // AB方向向量
        // ca points from C to A, so -ca is the vector AC used in step 5.
        Vector3 ca = a - c;     // CA方向向量
        Vector3 cd = d - c;     // CD方向向量
        // For segments in one plane, normal is perpendicular to that plane, so its dot product
        // with ab is near zero.
        Vector3 normal = Vector3.Cross(ca, cd);  // 两线段所在平面的法向量

        // 步骤1：判断是否共面
        if (Mathf.Abs(Vector3.Dot(normal, ab)) > epsilon) 
        {
            // AB leaves the plane of CD, so the segments cannot meet.
            return false;
        }

        // 步骤2：判断是否平行
        Vector3 crossAbCd = Vector3.Cross(ab, cd);
        // Parallel or collinear bridges are never counted as crossing, even if they overlap.
        if (crossAbCd.sqrMagnitude <= epsilon) // 平方长度更高效，避免开方运算
        {
            return false;
        }

        // 步骤3：计算辅助向量
        Vector3 ad = d - a;      // AD方向向量
        Vector3 cb = b - c;      // CB方向向量

        // 步骤4：包围盒快速排除
        if (Mathf.Min(a.x, b.x) > Mathf.Max(c.x, d.x) ||   // AB最小值>CD最大值
            Mathf.Max(a.x, b.x) < Mathf.Min(c.x, d.x) ||   // AB最大值<CD最小值
            Mathf.Min(a.y, b.y) > Mathf.Max(c.y, d.y) ||   // Y轴同理
            Mathf.Max(a.y, b.y) < Mathf.Min(c.y, d.y) ||
            Mathf.Min(a.z, b.z) > Mathf.Max(c.z, d.z) ||   // Z轴同理
            Mathf.Max(a.z, b.z) < Mathf.Min(c.z, d.z))
        {
            // Boxes that do not overlap on some axis rule out an intersection before the cross
            // products are computed.
            return false;
        }

        // 步骤5：向量叉乘法判断相交
        Vector3 cross1 = Vector3.Cross(-ca, ab);
        Vector3 cross2 = Vector3.Cross(ab, ad);
        Vector3 cross3 = Vector3.Cross(ca, cd);
        Vector3 cross4 = Vector3.Cross(cd, cb);

        // Both tests must be strictly positive. Bridges that share a node have a zero vector, e.g.
        // C equal to A makes -ca zero and cross1 zero, so bridges meeting at a node never count as
        // crossing. Example: A(0,0), B(2,2), C(0,2), D(2,0) give cross1 and cross2 both (0,0,-4),
        // and cross3 and cross4 both (0,0,4); both dot products are 16, so the segments cross.
        if (Vector3.Dot(cross1, cross2) > 0 &&     // C、D位于AB两侧
            Vector3.Dot(cross3, cross4) > 0)       // A、B位于CD两侧
        {
            // 步骤6：计算交点参数
            Vector3 abCrossCa = Vector3.Cross(cd,ab);
            float lambda = Vector3.Dot(normal, abCrossCa) / abCrossCa.sqrMagnitude;

            return true; // 两线段相交
        }
        else
        {
            return false; // 两线段不相交
        }
    }
}
