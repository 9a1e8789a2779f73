/*
 * Runs the 10x10 block game. chess holds 0/1 occupancy indexed [x, y], chessTrans holds the
 * matching cell transforms, and chessChildObj holds the bricks placed in them. While a piece is
 * dragged, Update maps its position to a cell each frame and PlacePiece lights a preview. On
 * release, OnEndDrag copies the piece into chess, reparents its bricks to the cells and runs
 * CheckEliminate, which clears and scores full lines. CheckGameOver then tests every piece against
 * every cell.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Puzzle1010
{
    /// <summary>
    /// 消方块游戏 控制中心
    /// </summary>
    public class GameController1010 : MonoBehaviour
    {
        //instance
        public static GameController1010 Ins;
        public Canvas UICanvas;
        public Transform ChessBoardTrans; //棋盘的父节点
        /// <summary>
        /// StartPos's local position becomes boardPosition, the origin that GetGridIndex measures
        /// from.
        /// </summary>
        public Transform StartPos; //棋盘的左上角节点
        public Transform EndPos; //棋盘的右下角节点

        #region 棋盘位置  
        /// <summary>
        /// Stays 0 here, so one cell step is gridSize, 82.
        /// </summary>
        private float spacing; // 间隔
        private Vector2 boardPosition = Vector2.zero;
        #endregion

        public FiguresItem[] ItemsList; //整个Item列表 
        public FiguresItem curItem;
        /// <summary>
        /// 整个棋盘
        /// </summary>
        int[,] chess;
        Transform[,] chessTrans;
        /// <summary>
        /// 存储子物体 ,防止Destroy消除时，未展示出来
        /// </summary>
        GameObject[,] chessChildObj;

        #region 拖拽  
        int gridIndexX;
        int gridIndexY;
        /// <summary>
        /// Holds the result of the last preview and decides in OnEndDrag whether the drop is
        /// applied.
        /// </summary>
        bool isCanDown;

        /// <summary>
        /// These only gate the click sound, so it plays once per new cell.
        /// </summary>
        int lastGridIndexX;
        int lastGridIndexY;
        #endregion

        /// <summary>
        /// Initialize and the checks use gridCount, while gridCount_X and gridCount_Y only size the
        /// arrays, so all three must stay equal.
        /// </summary>
        int gridCount_X = 10;
        int gridCount_Y = 10;
        int gridCount = 10;
        int gridSize = 82;

        bool isGameOver;

        private void Awake()
        {
            // Pieces and the UI reach the controller through Ins; setting it in Awake puts it
            // ahead of every Start.
            Ins = this;
            BVController.GameCanvas = UICanvas;
            BVController.StartTime();
            BVController.ChangeTreatToCurrent();
            BVController.ZERO.position = new Vector3(-20.83128f, -14.92807f, 0);
        }

        void Start()
        {
            //初始化 
            chess = new int[gridCount_X, gridCount_Y];
            chessTrans = new Transform[gridCount_X, gridCount_Y];
            //初始化 
            chessChildObj = new GameObject[gridCount_X, gridCount_Y];

            // SetPos records the item start positions after a 0.2 s wait and only then starts the
            // game.
            StartCoroutine(SetPos());
            boardPosition = StartPos.GetComponent<RectTransform>().localPosition; //棋盘的左上角的屏幕坐标
            Debug.Log("棋牌左上角的屏幕坐标 : " + boardPosition.ToString());
        }

        #region 开始游戏  
        public IEnumerator SetPos()
        {
            yield return new WaitForSeconds(0.2f);
            foreach (var item in ItemsList)
            {
                item.startPosition = item.transform.position;
            }
            StartGame();
        }
        /// <summary>
        /// Resets the flags and board, then rebuilds every piece; the UI's restart button also
        /// calls this.
        /// </summary>
        public void StartGame()
        {
            isGameOver = false;
            isCanDown = false;
            Initialize();
            for (int i = 0; i < ItemsList.Length; i++)
            {
                ItemsList[i].Init();
            }
        }

        /// <summary>
        /// 初始化数组 
        /// </summary>
        public void Initialize()
        {
            for (int i = 0; i < gridCount; i++)
            {
                for (int j = 0; j < gridCount; j++)
                {
                    chess[i, j] = 0;
                    // Board cells are ordered row by row under ChessBoardTrans with i as the
                    // column, so i = 3, j = 2 takes child 23. Each cell's child 0 serves as its
                    // preview highlight.
                    chessTrans[i, j] = ChessBoardTrans.GetChild(i + j * gridCount);

                    // Removes bricks left from a previous game when restarting.
                    if (chessChildObj[i, j] != null)
                    {
                        Destroy(chessChildObj[i, j]);
                    }
                }
            }
        }
        #endregion 

        #region 拖拽相关  
        void Update()
        {
            if (isGameOver) { return; }

            if (curItem != null)
            {
                //当前拖拽物体的位置
                Vector2 objPosition = curItem.transform.localPosition;
                // 计算棋盘上最近的格子
                gridIndexX = GetGridIndex(objPosition.x, boardPosition.x, false);
                gridIndexY = GetGridIndex(objPosition.y, boardPosition.y, true);
                // An off-board index sets isCanDown to false; an on-board index takes PlacePiece's
                // answer, which also redraws the preview.
                if (gridIndexX >= 0 && gridIndexX < gridCount && gridIndexY >= 0 && gridIndexY < gridCount)
                {
                    isCanDown = PlacePiece(curItem, gridIndexX, gridIndexY, true);

                    if (isCanDown)
                    {
                        if (lastGridIndexX != gridIndexX || gridIndexY != lastGridIndexY)
                        {
                            lastGridIndexX = gridIndexX;
                            lastGridIndexY = gridIndexY;
                            UIGameManager1010.Ins.PlayClickAudio();
                        }
                    }
                }
                else
                {
                    isCanDown = false;
                }
            }
        }

        /// <summary>
        /// PlacePiece : 是否能在某一个位置放置 图片_(Item)
        /// </summary>
        /// <returns>是否可以放置</returns>
        public bool PlacePiece(FiguresItem figuresItem, int targetX, int targetY, bool isMove = true)
        {
            int rows = figuresItem.figure.GetLength(0); // 获取行数
            int cols = figuresItem.figure.GetLength(1); // 获取列数

            // The anchor cell lands on the target, so the top-left is the target minus the anchor.
            // Example: a 3x2 shape with center {1,0} at target (4,5) starts at (4,4) and covers x
            // 4..5 and y 4..6.
            int startX = targetX - figuresItem.center[1]; //平移后的 显示的图片_(Item) 最左侧起始点
            int startY = targetY - figuresItem.center[0]; //平移后的 显示的图片_(Item) 最上侧起始点
            // Any part off the board rejects the spot before the occupancy loop, so that loop
            // never indexes outside chess.
            if (startX < 0 || startY < 0 || startX + cols > gridCount || startY + rows > gridCount)
            {
                return false;
            }

            for (int row = 0; row < rows; row++)
            {
                for (int col = 0; col < cols; col++)
                {
                    //遍历物体的具体形状 1表示具体数值,不是0的空位 && 判断 有物体的不为空 
                    if (figuresItem.figure[row, col] == 1 && chess[startX + col, startY + row] == 1)
                    {
                        return false;
                    }
                }
            }
            // With isMove false only the answer is returned; CanPlacePiece relies on this to test
            // spots without touching the preview.
            if (isMove)
            {
                //拖拽中的图片 展示方式
                for (int i = 0; i < ChessBoardTrans.childCount; i++)
                {
                    // Hides every highlight first so cells lit for the previous spot go dark.
                    ChessBoardTrans.GetChild(i).GetChild(0).gameObject.SetActive(false);
                }

                for (int row = 0; row < rows; row++)
                {
                    for (int col = 0; col < cols; col++)
                    {
                        //遍历物体的具体形状 1表示具体数值,不是0的空位 
                        if (figuresItem.figure[row, col] == 1)
                        {
                            chessTrans[startX + col, startY + row].GetChild(0).gameObject.SetActive(true);
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 拖拽结束，替换棋盘上的具体数值，用于判断 消除
        /// </summary>
        /// <param name="item"></param>
        public void OnEndDrag(FiguresItem item)
        {

            UIGameManager1010.Ins.PlayFangZhiAudio(isCanDown);

            // A release on an invalid spot or after game over leaves the board unchanged, and the
            // item then returns to its start.
            if (!isCanDown || isGameOver)
            {
                return;
            }
            isCanDown = false;

            //隐藏预测展示
            for (int i = 0; i < ChessBoardTrans.childCount; i++)
            {
                ChessBoardTrans.GetChild(i).GetChild(0).gameObject.SetActive(false);
            }

            //Item携带的行数
            int row = item.figure.GetLength(0); // 获取行数 
            //Item携带的列数
            int col = item.figure.GetLength(1); // 获取列数

            // Uses the cell found by the last Update, which is the spot the preview showed.
            int startX = gridIndexX - item.center[1];
            int startY = gridIndexY - item.center[0];

            for (int i = 0; i < row; i++)
            {
                for (int j = 0; j < col; j++)
                {
                    //检查拖拽 关卡物体 所在点有物体                 
                    if (curItem.figure[i, j] == 1)
                    {
                        chess[startX + j, startY + i] = item.figure[i, j];
                        //赋值对象，防止Destroy前,Brick展示了 Hierarchy窗口 还没来得及处理
                        chessChildObj[startX + j, startY + i] = item.transform.GetChild(0).gameObject;
                        chessChildObj[startX + j, startY + i].transform.parent = chessTrans[startX + j, startY + i];
                        chessChildObj[startX + j, startY + i].transform.localPosition = Vector3.zero;
                    }
                }
            }
            //检查合并 Destroy
            CheckEliminate();
            PrintBoard();
        }
        public void PrintBoard()
        {
            string str = "";
            for (int i = 0; i < gridCount; i++)
            {
                for (int j = 0; j < gridCount; j++)
                {
                    // Each logged line lists one x slice of chess, so the printout is the board
                    // transposed.
                    str += chess[i, j].ToString() + " ";
                }
                str += " \n";
            }
            Debug.Log(str);
        }
        /// <summary>
        /// GetGridIndex : 获取网格索引
        /// </summary>
        /// <param name="mouseCoord"></param>
        /// <param name="boardCoord"></param>
        private int GetGridIndex(float mouseCoord, float boardCoord, bool isY)
        {
            float boardStart = boardCoord;
            float index;
            float gridIndexFloat;
            int gridIndex;
            if (isY)
            {
                // Y is measured downward from the top-left corner and X rightward. Subtracting 0.5
                // before flooring shifts the index by half a cell: an offset of 123 gives 1.0,
                // which floors to 1, and 100 gives 0.72, which floors to 0.
                index = boardStart - mouseCoord;
                gridIndexFloat = (index / (gridSize + spacing)) - 0.5f;
                gridIndex = Mathf.FloorToInt(gridIndexFloat); // 取最近
            }
            else
            {
                index = mouseCoord - boardStart;
                gridIndexFloat = (index / (gridSize + spacing)) - 0.5f;
                gridIndex = Mathf.FloorToInt(gridIndexFloat);
            }
            Debug.Log(string.Format("mouseCoord: {0}, boardCoord: {1}, Pos: {2}, gridIndexFloat: {3} , {4}", mouseCoord, boardCoord, index, gridIndexFloat, gridIndex));
            // Positions off the board return an out-of-range index, which the caller rejects.
            return gridIndex;
        }
        #endregion 

        /// <summary>
        /// CheckGameOver : 检查游戏是否结束,检查是否有可用位置
        /// </summary>
        public void CheckGameOver()
        {
            for (int i = 0; i < ChessBoardTrans.childCount; i++)
            {
                ChessBoardTrans.GetChild(i).GetChild(0).gameObject.SetActive(false);
            }

            // Game over is assumed until some piece fits anywhere; the first fit ends the search.
            isGameOver = true;
            for (int i = 0; i < ItemsList.Length; i++)
            {
                if (CanPlacePiece(ItemsList[i]))
                {
                    Debug.Log("判断游戏是否结束 :" + i.ToString());
                    isGameOver = false;
                    break;
                }
            }
            Debug.Log("判断游戏是否结束 :" + isGameOver.ToString());
            if (isGameOver)
            {
                UIGameManager1010.Ins.GameOver();
            }
        }


        public bool CanPlacePiece(FiguresItem figuresItem)
        {
            for (int i = 0; i < gridCount; i++)
            {
                for (int j = 0; j < gridCount; j++)
                {
                    // Tries every cell as the anchor target with isMove false, so the preview
                    // stays untouched.
                    if (PlacePiece(figuresItem, i, j, false))
                    {
                        Debug.Log("CanPlacePieceAt: " + i.ToString() + " , " + j.ToString());
                        return true;
                    }
                }
            }
            return false;
        }

        private bool CanPlacePieceAt(int[,] piece, int row, int col)
        {
            //消除Item的行
            int pieceRows = piece.GetLength(0);
            //消除Item的列
            int pieceCols = piece.GetLength(1);
            for (int i = 0; i < pieceRows; i++)
            {
                for (int j = 0; j < pieceCols; j++)
                {
                    Debug.Log("CanPlacePieceAt: " + i.ToString() + " , " + j.ToString() + " ," + (row + i).ToString() + " , " + (col + j).ToString()
                             + " , " + chess[row + i, col + j].ToString());
                    if (piece[i, j] == 1 && chess[row + i, col + j] != 0)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        #region 检查消除处理  
        /// <summary>
        /// CheckEliminate : 检查消除
        /// </summary>
        public void CheckEliminate()
        {
            //数据List , [0]行，[1]列
            List<List<int>> indexs = CheckFullRowsAndColumns(chess);

            //Destroy加成
            int arg0 = 1;
            // indexs[0] lists full x lines and indexs[1] lists full y lines. arg0 rises by one per
            // cleared line, so later lines score more: clearing two lines gives 10 cells × 10 plus
            // 10 cells × 20, 300 in all.
            for (int i = 0; i < indexs.Count; i++)
            {
                Debug.Log("检查消除 CheckEliminate:" + i.ToString() + " , " + indexs[i].Count.ToString());
                for (int j = 0; j < indexs[i].Count; j++)
                {
                    //0 : 横向 行
                    if (i == 0)
                    {
                        for (int k = 0; k < gridCount; k++)
                        {
                            chess[indexs[i][j], k] = 0;

                            //消除效果-上升淡化效果
                            chessChildObj[indexs[i][j], k].GetComponent<Brick>().Destroy(10 * arg0);

                            UIGameManager1010.Ins.SetScore(10 * arg0);
                            Debug.Log("检查消除 // 行... 消除加分 , " + indexs[i][j]);
                        }
                    }
                    else
                    {   //1 : 纵向 列
                        for (int k = 0; k < gridCount; k++)
                        {
                            chess[k, indexs[i][j]] = 0;
                            //消除效果-上升淡化效果
                            chessChildObj[k, indexs[i][j]].GetComponent<Brick>().Destroy(10 * arg0);

                            UIGameManager1010.Ins.SetScore(10 * arg0);
                            Debug.Log("检查消除 列 , " + indexs[i][j]);
                        }
                    }
                    arg0++;
                }
            }
        }

        /// <summary>
        /// CheckFullRowsAndColumns : 检查二维数组。满足行全为1或列全为1
        /// </summary>
        /// <param name="board"></param>
        /// <returns></returns>
        public List<List<int>> CheckFullRowsAndColumns(int[,] board)
        {
            // A line counts as full only when every cell equals 1; with none full, both lists are
            // empty and CheckEliminate does nothing.
            int rows = board.GetLength(0);
            int cols = board.GetLength(1);
            List<int> fullRows = new List<int>();
            List<int> fullCols = new List<int>();

            // 检查行
            for (int i = 0; i < rows; i++)
            {
                bool isRowFull = true;
                for (int j = 0; j < cols; j++)
                {
                    if (board[i, j] != 1)
                    {
                        isRowFull = false;
                        break;
                    }
                }
                if (isRowFull)
                {
                    fullRows.Add(i); //将满足行为1的下标，存入集合
                }
            }

            // 检查列
            for (int j = 0; j < cols; j++)
            {
                bool isColFull = true;
                for (int i = 0; i < rows; i++)
                {
                    if (board[i, j] != 1)
                    {
                        isColFull = false;
                        break;
                    }
                }
                if (isColFull)
                {
                    fullCols.Add(j); //将满足列为1的下标，存入集合
                }
            }
            // CheckEliminate reads index 0 as first-index lines and index 1 as second-index lines,
            // so this order must hold.
            List<List<int>> res = new List<List<int>>();
            res.Add(fullRows);
            res.Add(fullCols);
            return res;
        }
        #endregion 

    }
}
