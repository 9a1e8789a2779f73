/*
 * Holds one draggable piece. It picks a random shape from Figures1010 and a random colour, builds
 * one Brick child per filled cell around an anchor cell, and shows the piece at 0.6 scale on
 * startPosition. Dragging sets GameController1010.Ins.curItem so the controller previews the drop
 * each frame. On release the controller places the bricks, and once every brick has moved to the
 * board the piece rebuilds itself. startPosition must be set before Init, which the controller
 * does in SetPos.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Puzzle1010
{
    public class FiguresItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerEnterHandler, IPointerExitHandler
    {
        [Header("item预制体")]
        public Brick emptyBrickPrefab;

        /// <summary>
        /// figure is indexed [row, column] with 1 for a filled cell; center holds the anchor cell
        /// as {row, column}.
        /// </summary>
        public int[,] figure;
        public int[] center;

        int[][,] _figures;

        int gridSize = 82;
        /// <summary>
        /// Left at 0 in this class, so bricks sit gridSize (82) apart.
        /// </summary>
        float spacing;

        public Vector3 startPosition;
        private Vector3 offset; // 鼠标按下时与Item位置的偏移

        IPointerClickHandler _pointerClickHandlerImplementation;
        IPointerExitHandler _pointerExitHandlerImplementation;

        public void Awake()
        {
            //获取 关卡1010 形状 
            _figures = Figures1010.Figures;
        }
        void Start()
        {
        }

        /// <summary>
        /// Init : Item初始
        /// </summary>
        public void Init()
        {
            int i;

            for (i = this.transform.childCount - 1; i >= 0; i--)
            {
                Destroy(this.transform.GetChild(i).gameObject);
            }


            //随机取数组中的一个数
            figure = _figures[UnityEngine.Random.Range(0, _figures.Length)];
            //随机颜色
            int m_int = UnityEngine.Random.Range(0, 6);
            //Item 行数
            int rows = figure.GetLength(0); // 获取行数
                                            //Item 列数
            int cols = figure.GetLength(1); // 获取列数
            center = FindCenterIndex(rows, cols);

            #region 计算中心点
            for (i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    if (figure[i, j] == 1)
                    {
                        Brick brk = Instantiate(emptyBrickPrefab, this.transform);
                        brk.ColorIndex = m_int;
                        // Example: a 3x2 shape has center {1,0}, so cell (0,0) goes to (0, 82) and
                        // cell (2,1) goes to (82, -82); y is negated so rows run downward.
                        brk.transform.localPosition = new Vector3((j - center[1]) * (gridSize + spacing), -(i - center[0]) * (gridSize + spacing), 0);
                        brk.gameObject.SetActive(true);
                    }
                }
            }
            #endregion
            ResetPos();
        }
        #region 重置 Item 的位置  
        private void ResetPos()
        {
            this.transform.position = startPosition;
            int rows = figure.GetLength(0); // 获取行数
            int cols = figure.GetLength(1); // 获取列数
            Vector3 vector = Vector3.zero;
            // With an even size the anchor is the upper or left of the two middle cells, so the
            // piece shifts half a cell at 0.6 scale (82 / 2 * 0.6 = 24.6) to put the shape's
            // middle on startPosition.
            if (cols % 2 == 0)
            {
                vector.x = -((gridSize + spacing) / 2) * 0.6f;
            }
            if (rows % 2 == 0)
            {
                vector.y = ((gridSize + spacing) / 2) * 0.6f;
            }
            this.transform.localPosition += new Vector3(vector.x, vector.y, 0);
            this.transform.localScale = Vector3.one * 0.6f;
        }
        #endregion

        /// <summary>
        /// 计算矩阵的中心点
        /// </summary>
        /// <param name="rows">矩阵的行数</param>
        /// <param name="cols">矩阵的列数</param>
        public int[] FindCenterIndex(int rows, int cols)
        {
            // 计算中心点的行索引和列索引
            int centerRow = rows / 2;
            int centerCol = cols / 2;

            // Example: rows 3 gives 1, rows 2 gives 0 rather than 1, and cols 4 gives 1; even
            // sizes take the lower of the two middle indices.
            if (rows % 2 == 0)
            {
                centerRow -= 1;
            }
            if (cols % 2 == 0)
            {
                centerCol -= 1;
            }
            return new int[] { centerRow, centerCol };
        }

        #region 拖动事件  
        public void OnBeginDrag(PointerEventData eventData)
        {
            GameController1010.Ins.curItem = this;

            // Full scale while dragging makes the bricks match the board cells; offset keeps the
            // grab point under the pointer.
            this.transform.DOScale(Vector3.one, 0.1f);
            offset = this.transform.position - BVController.CurrentCamera.ScreenToWorldPoint(new UnityEngine.Vector3(eventData.position.x, eventData.position.y, 0.0f));
        }

        public void OnDrag(PointerEventData eventData)
        {
            Vector3 screenPos = new Vector3(eventData.position.x, eventData.position.y, 0.0f);
            transform.position = BVController.CurrentCamera.ScreenToWorldPoint(screenPos) + offset;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            // Must run before curItem is cleared, because the controller reads curItem.figure
            // while placing. A childCount of 0 means every brick moved to the board, so a new
            // shape is built before CheckGameOver tests all pieces.
            GameController1010.Ins.OnEndDrag(this);
            GameController1010.Ins.curItem = null;
            //重置位置
            ResetPos();
            if (this.transform.childCount == 0)
            {
                Init();
            }
            GameController1010.Ins.CheckGameOver();
        }
        #endregion

        public void OnPointerEnter(PointerEventData eventData)
        {     
        }
        public void OnPointerExit(PointerEventData eventData)
        {
        }
    }
}
