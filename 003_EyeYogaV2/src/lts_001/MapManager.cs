/*
 * Builds the fruit board. InitAllMap fills TempMap with matching pairs, then ChangeMap shuffles it
 * and copies it into TestMap with a border of -1. BuildMap then creates one fruit object per cell,
 * and CreateMapLink indexes the cells by value. Afterwards JudgeManager.CheckMap and
 * DrawLine.CreatLine run on the finished board. Rows and columns come from xxx and yyy in Awake.
 * The static arrays and dictionaries are filled here for other scripts to read.
 */
namespace lts_001 {
    using System.Collections.Generic;
    using UnityEngine;
    using JALLERO.Stero;
    using Scripts.Base;
    public class MapManager : MonoBehaviour
    {
        public static MapManager Instance;
        /// <summary>
        /// These defaults are replaced in Awake by xxx and yyy.
        /// </summary>
        private int rowNum = 8;      //行数
        private int columNum = 8;    //列数
        /// <summary>
        /// Indexed as [column, row] and holds sprite indices before the border is added.
        /// </summary>
        public static int[,] TempMap; 
        public static Dictionary<int, int> TempMapSteroDic;
        /// <summary>
        /// Maps each sprite value to the padded TestMap coordinates of every cell showing it.
        /// </summary>
        public static Dictionary<int, LinkedList<FruitNode_lts_001>> MapCollect = new Dictionary<int, LinkedList<FruitNode_lts_001>>();
        /// <summary>
        /// Same layout as TempMap, but one cell larger on every side. Border cells hold -1.
        /// </summary>
        public static int[,] TestMap;    //所有的地图列表
        public Fruit_lts_001 FruitPrefab;
        public Sprite[] FruitSprites;

        public GameObject Maps;         //放置方块容器
        //单位距离
        public static float XMove = 1.4f;
        public static float YMove = 1f;

        public int RowNum
        {
            get
            {
                return rowNum;
            }
        }
        public int ColumNum
        {
            get
            {
                return columNum;
            }
        }
        public int xxx;
        public int yyy;

        void Awake()
        {
            Instance = this;
            rowNum = xxx;
            columNum = yyy;
        }
        // Use this for initialization
        void Start()
        {
            InitAllMap();
            InitTools();
        }
        // Update is called once per frame
        void Update()
        {

        }
        private void InitTools()
        {

        }
        public void InitAllMap()
        {
            TempMapSteroDic = new Dictionary<int, int>();
            // Both arrays are sized from the current dimensions, so RowAndColumNums only takes
            // effect on the next call.
            TestMap = new int[ColumNum + 2, RowNum + 2];
            TempMap = new int[ColumNum, RowNum];
            for (int i = 0; i < RowNum; i++)
            {
                // Each step writes columns j and j+1 with the same value, so every value appears
                // an even number of times. This needs an even column count, or j+1 runs past the
                // array. With 8x8 there are 4 pairs per row and 32 in all.
                for (int j = 0; j < ColumNum; j += 2)
                {
                    int rand = UnityEngine.Random.Range(0, FruitSprites.Length);
                    TempMap[j, i] = rand;
                    TempMap[j + 1, i] = rand;
                }
            }
            ChangeMap();
            CreateMapLink();
            JudgeManager.Instance.CheckMap(-1, -1, -1, -1);
            DrawLine.Instance.CreatLine();
        }
        public void ChangeMap()
        {
            for (int i = 0; i < RowNum; i++)
            {
                for (int j = 0; j < ColumNum; j++)
                {
                    int tmp = TempMap[j, i];
                    // Each cell swaps with a random cell. Swapping only moves values, so the pairs
                    // survive the shuffle.
                    int rr = UnityEngine.Random.Range(0, RowNum);
                    int cc = UnityEngine.Random.Range(0, ColumNum);
                    TempMap[j, i] = TempMap[cc, rr];
                    TempMap[cc, rr] = tmp;
                }
            }
            for (int i = 0; i < RowNum + 2; i++)
            {
                for (int j = 0; j < ColumNum + 2; j++)
                {
                    // Example with 8x8: TestMap is 10x10, indices 0 and 9 form the border, and
                    // TestMap[1,1] takes TempMap[0,0].
                    if (i == 0 || j == 0 || i == RowNum + 1 || j == ColumNum + 1)
                    {
                        TestMap[j, i] = -1;
                    }
                    else
                    {
                        TestMap[j, i] = TempMap[j - 1, i - 1];
                    }
                }
            }
            BuildMap();
        }
        private void AddItemToLinklist(int x, int y, int value)
        {
            if (MapCollect.ContainsKey(value))
            {
                FruitNode_lts_001 newItem = new FruitNode_lts_001(x, y);
                MapCollect[value].AddLast(newItem);
            }
            else
            {
                FruitNode_lts_001 newItem = new FruitNode_lts_001(x, y);
                LinkedList<FruitNode_lts_001> itemList = new LinkedList<FruitNode_lts_001>();
                itemList.AddLast(newItem);
                MapCollect.Add(value, itemList);
            }
        }
        public void CreateMapLink()
        {
            for (int i = 1; i < RowNum + 1; i++)
            {
                for (int j = 1; j < ColumNum + 1; j++)
                {
                    // Coordinates are the padded ones, from 1 to the column or row count.
                    AddItemToLinklist(j, i, TestMap[j, i]);
                }
            }
        }
        //根据列表绘制地图
        public void BuildMap()
        {
            for (int i = 1; i < RowNum + 1; i++)
            {
                for (int j = 1; j < ColumNum + 1; j++)
                {
                    GameObject map = Instantiate(FruitPrefab, new Vector3(j * XMove, -i * YMove + 0.13f, 0), Quaternion.identity).gameObject;
                    map.GetComponent<Fruit_lts_001>().X = j;
                    map.GetComponent<Fruit_lts_001>().Y = i;
                    int value = TestMap[j, i];
                    int steroLayer;
                    // The first cell of a value picks a random layer, 0 or 1, and stores it. The
                    // next cell with that value takes the stored layer and removes it. So in scan
                    // order, cells of one value share a layer two at a time. For example, cells A,
                    // B, C, D of value 3: A and B share one layer, and C and D share a freshly
                    // drawn one.
                    if (TempMapSteroDic.ContainsKey(value))
                    {
                        steroLayer = TempMapSteroDic[value];
                        TempMapSteroDic.Remove(value);
                    }
                    else
                    {
                        steroLayer = UnityEngine.Random.Range(0, 2);
                        TempMapSteroDic.Add(value, steroLayer);
                    }
                    // The value combines sprite index and layer. For example, sprite 5 on layer 1
                    // gives 105. Sprite indices below 100 keep the two parts apart.
                    map.GetComponent<Fruit_lts_001>().Value = TestMap[j, i] + steroLayer * 100;
                    map.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = FruitSprites[TestMap[j, i]];
                    // Called after the sprite is assigned, so Stero2D works on the new sprite.
                    map.transform.GetChild(0).GetComponent<Stero2D>().UpdateSprite();
                    // Layer 1 goes to the right eye and layer 0 to the left. Both children get the
                    // same eye.
                    map.transform.GetChild(0).GetComponent<Stero2D>().steroLayer = steroLayer == 1 ? StereOpsisManager.RightEye : StereOpsisManager.LeftEye;
                    map.transform.GetChild(1).GetComponent<Stero2D>().steroLayer = steroLayer == 1 ? StereOpsisManager.RightEye : StereOpsisManager.LeftEye;
                    map.transform.SetParent(Maps.transform);
                    map.transform.localScale = new Vector3(1, 1, 1);
                    // The position is set again after parenting, so it is relative to Maps, with a
                    // 0.3 offset instead of the 0.13 used at spawn.
                    map.transform.localPosition = new Vector3(j * XMove, -i * YMove + 0.3f, 0);
                    map.SetActive(true);
                }
            }
        }

        public void RowAndColumNums(int rowNums,int columNums)
        {
            rowNum = rowNums;
            columNum = columNums;
        }
    }
}
