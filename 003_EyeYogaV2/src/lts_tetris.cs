/*
 * Runs a falling-block game drawn with SteroUI cells whose stereo offset follows the shared
 * BVController.changeDisPix. The state is the 1-based bool grid map (18 rows by 10 columns, row 1
 * at the bottom) plus the current piece's shape, size and position. Pieces are shown by toggling
 * pre-built cells looked up by "row_col" name. Update runs the timers, reads the arrow keys and
 * drops the piece one row per fallSpeed seconds. On landing, MixMap merges the piece, clears rows
 * and changes the difficulty, then a new piece spawns or the game ends.
 */
using EyeYogaV2.Engine;
using JALLERO.Stero;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class lts_tetris : MonoBehaviour
{
    /// <summary>
    /// Seconds between the periodic SetOffsetString2 refreshes in Update.
    /// </summary>
    private float t_count = 2;

    /// <summary>
    /// operateSpeed is the minimum number of seconds between accepted moves. offsetSpeed is how
    /// many seconds without a cleared row pass before changeDisPix rises. fallSpeed is the seconds
    /// per one-row drop.
    /// </summary>
    float operateSpeed = 0.2f;
    float offsetSpeed = 180;
    float fallSpeed = 1;        //降落速度

    public CanvasScaler canvasScaler;

    //申明游戏对象
    public GameObject prefab;
    /// <summary>
    /// Board cells only, keyed by 1-based "row_col"; "1_1" is the bottom-left cell.
    /// </summary>
    public Dictionary<string, GameObject> objdic = new Dictionary<string, GameObject>();

    public SteroUI bg;
    //地图资源大小
    int mapCellSize = 40;
    //地图有效行列宽度
    int mapMaxRow = 18;
    int mapMaxCol = 10;

    float t_count_curr;

    //预设方块集合
    bool[][,] randomShapes = new bool[][,]
    {
        new bool[,] {
        { true,true,false},
        { false,true,true}},

        new bool[,] {
        { false,true,true},
        { true,true,false}},

        new bool[,] {
        { true, true },
        { true, true }},

        new bool[,] {
        { false,true,false },
        { true,true,true }},

        new bool[,] {
        { true,true,true,true}},

        new bool[,] {
        { true,false},
        { true,false},
        { true,true}},

        new bool[,] {
        { false,true},
        { false,true},
        { true,true}},
    };

    private Text distance;

    /// <summary>
    /// Indexed by the Sound enum, so the AudioSource components must be attached in Drop, Clear,
    /// Option, BG order.
    /// </summary>
    AudioSource[] audios;

    UIFrameEventAction ui;

    private int correctCount;

    bool pause;
    int score;

    int rightCount;

    ////地图开始渲染索引
    int mapStartIndex;
    ////方块开始渲染索引
    int shapeStartIndex;
    ////渲染单元总数量
    int viewCellCount;

    ////当前方块序号和角度
    int currentShapeIndex;
    /// <summary>
    /// The angle, 1 to 4, picks the rotation applied to randomShapes[currentShapeIndex].
    /// currentShape is always a rotated copy, never the table entry itself.
    /// </summary>
    int currentShapeAngle;
    bool[,] currentShape;
    //当前方块高 行数
    int currentShapeRow;
    //当前方块宽 列数
    int currentShapeCol;

    //地图逻辑 方形区域
    bool[,] map;

    ////当前方块所在位置
    int currentPosRow;
    /// <summary>
    /// The map cell under shape cell [0,0]. Shape row i sits on map row currentPosRow + i, so the
    /// piece extends upward from here.
    /// </summary>
    int currentPosCol;

    /// <summary>
    /// Timers built up from Time.deltaTime in Update and reset when their action fires.
    /// </summary>
    float currentFallTime;
    float currentOffsetTime;
    float currentOperateTime;

    private void Awake()
    {
        SteroController.gameType = 1;
        BVController.StartTime();
        BVController.ChangeTreatToCurrent();
        BVController.UI.CloseLTSParamRect();

        SteroController.steroType = 3;

        BVController.CurrentCamera.GetComponent<AudioSource>().volume = Edata.VolBGM();
        this.GetComponent<Canvas>().worldCamera = BVController.CurrentCamera;

        transform.Find("Tips/Content/CloseHelpTipsBtn").GetComponent<Button>().onClick.AddListener(CloseTips);
        transform.Find("Tips/Content/CloseHelpTipsBtn1").GetComponent<Button>().onClick.AddListener(CloseTips);

        this.audios = this.GetComponents<AudioSource>();
        // Volumes are stored as strings and default to 0 when absent; float.Parse reads them with
        // the current culture.
        float sound = float.Parse(Edata.GetData("Sound_Sound", "0"));
        float bg = float.Parse(Edata.GetData("Sound_BG", "0"));

        this.audios[(int)Sound.Drop].volume = sound;
        this.audios[(int)Sound.Clear].volume = sound;
        this.audios[(int)Sound.Option].volume = sound;
        this.audios[(int)Sound.BG].volume = bg;
        EyeYogaV2.Engine.TreatManager.AdjustSetting("stereopsischeck");
        // The map and the first piece must exist before the views are built. The cells take their
        // offsets from changeDisPix as it stands now.
        InitMap();
        RandomCreateShape();
        InitView();

        FilePath.IsPLAY = true;
        ui = UIFrameEventAction.Load(transform.parent);
        ui.EnableTipsPanel = true;
        ui.EnableScoreText = false;
        ui.EnableRankPanel = true;
        // The later assignment wins, so the score text is shown.
        ui.EnableScoreText = true;
        ui.EnableGuanKaText = false;
        ui.EnableCloseBtn = true;
        ui.EnableStopTips = true;
        
        ui.Init();
        rightCount = 0;
    }

    private void Start()
    {
        // Start runs after Awake, so the background offset is set once every cell already exists.
        bg.offset = StereopsisCheck.OFFSET_BG;
        BVController.SetOffsetString2();
    }

    // Update is called once per frame
    void Update()
    {        
        // Pausing freezes the timers, input and falling. Finish and OpenTips set it, and CloseTips
        // clears it.
        if (this.pause)
        {
            return;
        }
        this.t_count_curr += Time.deltaTime;
        if (this.t_count_curr >= this.t_count)
        {
            BVController.SetOffsetString2();
            this.t_count_curr = 0;
        }

        this.currentOffsetTime += Time.deltaTime;
        // Fires only after offsetSpeed seconds without a clear, because MixMap resets
        // currentOffsetTime on every cleared row.
        if (this.currentOffsetTime > this.offsetSpeed)
        {
            this.currentOffsetTime = 0;
            this.correctCount = 0;
            BVController.changeDisPix += GameParam.stereopsis;
            UpdateViewOffset();
        }

        // A shared throttle for moves and rotation. Each successful action resets it, so presses
        // closer together than operateSpeed only play the sound.
        this.currentOperateTime += Time.deltaTime;
        //方块旋转操作
        if (Input.GetKeyUp(KeyCode.UpArrow))
        {
            Rotate();
        }
        //方块快速下落
        if (Input.GetKeyUp(KeyCode.DownArrow))
        {
            SpeedUP();
        }
        if (Input.GetKeyUp(KeyCode.LeftArrow))
        {
            MoveLeft();
        }
        if (Input.GetKeyUp(KeyCode.RightArrow))
        {
            MoveRight();
        }

        this.currentFallTime += Time.deltaTime;
        if (this.currentFallTime > fallSpeed)
        {
            currentFallTime = 0;
            var row = this.currentPosRow - 1;
            // A collision one row down means the piece has landed at currentPosRow.
            if (CheckCollision(this.currentShape, row, this.currentPosCol))//检查碰撞
            {
                // MixMap returns false when part of the piece is still above row 18, and that ends
                // the game.
                if (MixMap())//判定落地
                {
                    fallSpeed = 1;
                    RandomCreateShape();
                }
                else
                {
                    Finish();
                }
            }
            else
            {
                PlayDrop();
                // Clears the cells at the old position, then draws at the new one; every move
                // keeps this order.
                ClearShapeView();
                this.currentPosRow = row;
                DrawShapView();
            }
        }
    }

    enum Sound
    {
        Drop = 0,
        Clear = 1,
        Option = 2,
        BG = 3
    }
    void PlayClear()
    {
        this.audios[(int)Sound.Clear].Play();
    }
    void PlayDrop()
    {
        this.audios[(int)Sound.Drop].Play();
    }
    void PlayOption()
    {
        this.audios[(int)Sound.Option].Play();
    }

    /// <summary>
    /// Places a cell at x = col and y = row in canvas units, shifted right by changeDisPix, while
    /// its SteroUI offset is set to -changeDisPix.
    /// </summary>
    GameObject AddView(int row, int col, bool active)
    {
        Vector2 pos = new Vector2(col, row);
        GameObject go = GameObject.Instantiate(this.prefab, this.prefab.transform.parent);
        go.SetActive(active);
        RectTransform rect = go.GetComponent<RectTransform>();
        rect.anchoredPosition = pos + new Vector2(BVController.changeDisPix, 0);
        rect.sizeDelta = Vector2.one * this.mapCellSize;
        go.GetComponent<SteroUI>().offset = -BVController.changeDisPix;
        return go;
    }

    void InitView()
    {
        ////方形区域格子
        var startRow = -((this.mapMaxRow + 2) / 2f - 0.5f) * this.mapCellSize;
        // Centred on the origin with room for walls: startRow = -(20/2 - 0.5)·40 = -380 and
        // startCol = -(12/2 - 0.5)·40 = -220.
        var startCol = -((this.mapMaxCol + 2) / 2f - 0.5f) * this.mapCellSize;
        ////顶部墙壁
        var row = startRow; var col = startCol;
        // A row of 12 wall cells at y = -380, one cell below board row 1.
        for (int i = 0; i <= this.mapMaxCol + 1; i++)
        {
            this.AddView((int)row, (int)col, true);
            col += this.mapCellSize;
        }
        ////左右墙壁
        row = startRow + this.mapCellSize; col = startCol;
        // Left and right walls, 18 cells each, at x = -220 and x = 220, going up from y = -340.
        for (int i = 0; i < this.mapMaxRow; i++)
        {
            this.AddView((int)row, (int)col, true);
            row += this.mapCellSize;
        }
        row = startRow + this.mapCellSize;
        col = startCol + (this.mapMaxCol + 1) * this.mapCellSize;
        for (int i = 0; i < this.mapMaxRow; i++)
        {
            this.AddView((int)row, (int)col, true);
            row += this.mapCellSize;
        }
        // Board cells start one cell in, at (-180, -340). Row i+1 sits at y = -340 + 40·i, so row
        // 1 is the lowest, and all cells start hidden.
        startRow += this.mapCellSize;
        startCol += this.mapCellSize;
        row = startRow;
        col = startCol;
        ////设置方块格子
        for (int i = 0; i < this.mapMaxRow; i++)
        {
            for (int j = 0; j < this.mapMaxCol; j++)
            {
                var go = this.AddView((int)row, (int)col, false);
                go.name = (i + 1).ToString() + "_" + (j + 1).ToString();
                this.objdic.Add(go.name, go);
                col += this.mapCellSize;
            }
            row += this.mapCellSize;
            col = startCol;
        }

        ////设置下一个方块预览背景
        startRow = ((this.mapMaxRow + 2) / 2f - 0.5f - (5 + 1)) * this.mapCellSize;
        // A hidden 5×5 preview grid named "yulan", starting at (300, 140), to the right of the
        // board.
        startCol = ((this.mapMaxCol + 2) / 2f - 0.5f + (2)) * this.mapCellSize;
        row = startRow;
        col = startCol;
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                this.AddView((int)row, (int)col, false).name = "yulan";
                col += this.mapCellSize;
            }
            row += this.mapCellSize;
            col = startCol;
        }

        // 49 = 36 side-wall cells + 12 floor cells + 1. Adding the 180 board cells gives 229, and
        // adding 16 gives 245.
        this.mapStartIndex = this.mapMaxRow * 2 + this.mapMaxCol + 2 + 1;
        this.shapeStartIndex = this.mapStartIndex + this.mapMaxRow * this.mapMaxCol;
        this.viewCellCount = this.shapeStartIndex + 16;

    }

    ////根据(指定）行和列得到正式渲染的层次
    int GetViewLayer(int row, int col)
    {
        // A linear index offset by mapStartIndex: (1,1) gives 49 and (2,1) gives 59.
        return (row - 1) * this.mapMaxCol + (col - 1) + this.mapStartIndex;
    }

    ////清理当前活动方块
    void ClearShapeView()
    {
        // Hides only the cells set in the shape. Rows above mapMaxRow have no cell objects and are
        // skipped.
        var row = this.currentPosRow;
        for (int i = 0; i < this.currentShapeRow; i++)
        {
            if (row <= this.mapMaxRow)
            {
                var col = this.currentPosCol;
                for (int j = 0; j < this.currentShapeCol; j++)
                {
                    if (this.currentShape[i, j])
                    {
                        objdic[row + "_" + col].gameObject.SetActive(false);
                    }
                    col++;
                }
            }
            row++;
        }
    }
    ////绘制当前活动方块
    void DrawShapView()
    {
        var row = this.currentPosRow;
        for (int i = 0; i < this.currentShapeRow; i++)
        {
            if (row <= this.mapMaxRow)
            {
                var col = this.currentPosCol;
                for (int j = 0; j < this.currentShapeCol; j++)
                {
                    // Cells in the shape's bounding box show map OR shape, so empty shape cells
                    // keep landed blocks visible.
                    var active = this.map[row, col] || this.currentShape[i, j];
                    objdic[row + "_" + col].gameObject.SetActive(active);
                    col++;
                }
            }
            row++;
        }
    }
    //更新整个游戏界面
    void UpdateViewOffset()
    {
        BVController.SetOffsetString2();
    }
    void UpdateMapRowView(int mapRow)
    {
        // Refreshes the whole board from map whatever mapRow is. Index 0 has no key and is skipped
        // by ContainsKey.
        for (int i = 0; i < this.map.GetLength(0); i++)
        {
            for (int j = 0; j < this.map.GetLength(1); j++)
            {
                if (objdic.ContainsKey(i + "_" + j))
                {
                    objdic[i + "_" + j].gameObject.SetActive(map[i, j]);
                }
            }
        }
    }

    //初始化地图
    void InitMap()
    {
        //地图二维数组
        this.map = new bool[this.mapMaxRow + 1, this.mapMaxCol + 1];
        // One larger in each dimension, so the 1-based indices 1..18 and 1..10 are used directly.
        for (var i = 1; i <= this.mapMaxRow; i++)
        {
            for (var j = 1; j <= this.mapMaxCol; j++)
            {
                this.map[i, j] = false;
            }
        }
    }

    //随机形状
    void RandomCreateShape()
    {
        //随机选择一个可用方块
        System.Random rd = new System.Random(DateTime.Now.Millisecond);
        // Seeded with the current millisecond (0..999), so two pieces made in the same millisecond
        // get the same choice.
        this.currentShapeIndex = rd.Next(this.randomShapes.Length);
        this.currentShapeAngle = rd.Next(1, 5);
        RotateShape(this.randomShapes[this.currentShapeIndex], this.currentShapeAngle, out this.currentShape, out this.currentShapeRow, out this.currentShapeCol);

        // Spawns on row 19, so the first drop brings its lowest row to row 18. The column centres
        // the piece: a 4-wide piece gets (10-4)/2+1 = 4 and covers columns 4 to 7.
        this.currentPosRow = this.mapMaxRow + 1;
        this.currentPosCol = (this.mapMaxCol - this.currentShapeCol) / 2 + 1;
    }
    //旋转方块
    void RotateShape(bool[,] shape, int shapeAngle, out bool[,] newShape, out int rows, out int cols)
    {
        var shapeRow = shape.GetLength(0);
        var shapeCol = shape.GetLength(1);
        ////标准状态
        if (shapeAngle == 1)
        {
            newShape = (bool[,])shape.Clone();
            rows = shapeRow; cols = shapeCol;
            return;
        }
        else if (shapeAngle == 2 || shapeAngle == 4)//90度或者270度
        {
            newShape = new bool[shapeCol, shapeRow];
            rows = shapeCol; cols = shapeRow;
        }
        else//180度
        {
            newShape = new bool[shapeRow, shapeCol];
            rows = shapeRow; cols = shapeCol;
        }

        // For a 2×3 shape, cell (0,0) goes to (0,1) of the 3×2 result at angle 2, and to (1,2) at
        // angle 3.
        for (var i = 0; i < shapeRow; i++)
        {
            for (var j = 0; j < shapeCol; j++)
            {
                //设置顶点位置的角度转换
                var newIndex_i = i;
                var newIndex_j = j;
                switch (shapeAngle)
                {
                    case 2:
                        newIndex_i = j;
                        newIndex_j = shapeRow - 1 - i;
                        break;
                    case 3:
                        newIndex_i = shapeRow - 1 - i;
                        newIndex_j = shapeCol - 1 - j;
                        break;
                    case 4:
                        newIndex_i = shapeCol - 1 - j;
                        newIndex_j = i;
                        break;
                }
                newShape[newIndex_i, newIndex_j] = shape[i, j];
            }
        }
    }
    //检查碰撞
    //shape：碰撞方块
    //mapRow：方块处于地图的行
    //mapCol：方块处于地图的列
    bool CheckCollision(bool[,] shape, int mapRow, int mapCol)
    {
        //计算方块是否超出地图范围
        if (mapRow < 1 || mapCol < 1 || (mapCol + (shape.GetLength(1) - 1) > this.mapMaxCol))
        {
            // Below row 1, left of column 1 or past column 10 counts as a collision. There is no
            // top limit, so a piece may sit partly above the board.
            return true;
        }
        //检测碰撞
        for (var i = 0; i < shape.GetLength(0); i++)
        {
            var row = mapRow + i;
            if (row <= this.mapMaxRow)
            {
                for (var j = 0; j < shape.GetLength(1); j++)
                {
                    var col = mapCol + j;
                    if (this.map[row, col] && shape[i, j])
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
    //混合方块和地图
    bool MixMap()
    {
        var isClearScreen = false;
        for (int i = 0; i < this.currentShapeRow; i++)
        {
            var row = this.currentPosRow + i;
            // When any shape row is above the board on landing, this returns false for game over;
            // the lower rows are already merged by then.
            if (row > this.mapMaxRow)
            {
                return false;
            }
            for (int j = 0; j < this.currentShapeCol; j++)
            {
                var col = this.currentPosCol + j;
                // OR keeps the existing blocks, so empty shape cells never erase the map.
                this.map[row, col] = this.map[row, col] || this.currentShape[i, j];
            }
        }

        isClearScreen = false;
        for (int i = 1; i <= this.mapMaxRow; i++)
        {
            var clear = true;
            for (int j = 1; j <= this.mapMaxCol; j++)
            {
                if (!this.map[i, j])
                {
                    clear = false;
                    break;
                }
            }
            if (clear)
            {
                // With row i full, every row above drops one step and the top row is emptied.
                for (int k = i; k < this.mapMaxRow; k++)
                {
                    for (int j = 1; j <= this.mapMaxCol; j++)
                    {
                        this.map[k, j] = this.map[k + 1, j];
                    }
                }
                for (int j = 1; j <= this.mapMaxCol; j++)
                {
                    this.map[this.mapMaxRow, j] = false;
                }
                this.currentOffsetTime = 0;
                this.score += 100;


                // Every third cleared row lowers changeDisPix by stereopsis, but only while its
                // magnitude is more than one step above the background offset. For example, 30
                // with background 10 and step 5 becomes 25.
                this.rightCount++;
                if (this.rightCount == 3)
                {                   
                    this.rightCount = 0;                    
                    if (Mathf.Abs(BVController.changeDisPix) - Mathf.Abs(StereopsisCheck.OFFSET_BG) > GameParam.stereopsis)
                    {
                        BVController.changeDisPix -= GameParam.stereopsis;                        
                    }
                }                
                ui.SetScoreText(score + "");
                UpdateViewOffset();
                isClearScreen = true;
                // Re-tests the same index, because the row above has moved into it; two stacked
                // full rows thus score 200.
                i--;
            }
        }

        for (int i = 1; i <= this.mapMaxRow; i++)
        {
            UpdateMapRowView(i);
        }
        // Plays one sound per landing: Clear if any row was cleared, Drop otherwise.
        if (isClearScreen)
        {
            this.PlayClear();
        }
        else
        {
            this.PlayDrop();
        }
        return true;
    }
    ////左移一格
    public void MoveLeft()
    {
        // The sound plays on every press, even when the throttle or a collision blocks the move.
        this.PlayOption();
        if (this.currentOperateTime > this.operateSpeed)
        {
            var col = this.currentPosCol - 1;
            if (!this.CheckCollision(this.currentShape, this.currentPosRow, col))
            {
                this.currentOperateTime = 0;
                this.ClearShapeView();
                this.currentPosCol = col;
                this.DrawShapView();
            }
        }
    }
    //右移一格
    public void MoveRight()
    {
        this.PlayOption();
        if (this.currentOperateTime > this.operateSpeed)
        {
            var col = this.currentPosCol + 1;
            if (!this.CheckCollision(this.currentShape, this.currentPosRow, col))
            {
                this.currentOperateTime = 0;
                this.ClearShapeView();
                this.currentPosCol = col;
                this.DrawShapView();
            }
        }
    }
    //旋转一次
    public void Rotate()
    {
        this.PlayOption();
        if (this.currentOperateTime > operateSpeed)
        {
            // Rotates the table shape to the next angle, wrapping 4 back to 1, and keeps it only
            // if it fits where the piece is now.
            var shapeAngle = this.currentShapeAngle + 1;
            if (shapeAngle == 5)
            {
                shapeAngle = 1;
            }

            bool[,] newShape;
            int newRow;
            int newCol;
            this.RotateShape(this.randomShapes[this.currentShapeIndex], shapeAngle, out newShape, out newRow, out newCol);

            if (!this.CheckCollision(newShape, this.currentPosRow, this.currentPosCol))
            {
                this.currentOperateTime = 0;
                this.ClearShapeView();
                this.currentShape = newShape;
                this.currentShapeRow = newRow;
                this.currentShapeCol = newCol;
                this.currentShapeAngle = shapeAngle;
                this.DrawShapView();
            }
        }
    }
    //快速下落
    public void SpeedUP()
    {
        // Reset to 1 when the next piece spawns.
        fallSpeed = 0.1f;
    }
    void Finish()
    {        
        this.pause = true;
        // Setting pause stops Update, so nothing moves after game over.
        BVController.UI.OpenGameoverPanel("游戏结束");
    }
    void OpenTips()
    {
        this.pause = true;
    }
    void CloseTips()
    {
        this.pause = false;
    }
}
