/*
 * Runs a tile-stacking match game on UI layers. Stage layouts are parsed once from a JSON
 * resource, and StartGame clears the layer parents and builds the chosen stage. CreateMap reads
 * each layer's flat grid, scales the board by its tallest layer, and places one tile prefab per
 * non-zero cell. Each tile gets a type drawn from a shuffled pool made of triples. Tiles handed to
 * UpdateTarget collect in targetList; any type reaching three is removed, and the game is lost at
 * six held tiles or won when no board tiles remain.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using LitJson;
using System;

public class XLGXMap : MonoBehaviour
{
    public static XLGXMap Ins;


    /// <summary>
    /// Tiles still on the board; matches remove them, and an empty list means a win.
    /// </summary>
    private List<GameObject> itemList = new List<GameObject>();
    /// <summary>
    /// Picked tiles, whose list index is the slot passed to MoveToTarget.
    /// </summary>
    public List<GameObject> targetList = new();
    /// <summary>
    /// One grid per layer, indexed [x, y] with x in 0..width-1; rebuilt by each CreateMap.
    /// </summary>
    public List<int[,]> mapArray = new();
    /// <summary>
    /// Indexed by layer id minus one, so stage layer ids must start at 1 and not exceed the array
    /// length.
    /// </summary>
    public Transform[] mapLayerParent;
    public GameObject tilePrefab;
    private XlgxStage[] stages;
    public bool isCanClick = true;

    int tileSize = 50;
    int gap = 10;


    private void Awake()
    {
        Ins = this;
        //读取文件下Json数据
        var file = Resources.Load<TextAsset>("XLGLMaps");
        stages = JsonMapper.ToObject<XlgxStage[]>(file.text);
        Debug.Log("stages length: " + stages.Length);
    }

    void Start()
    {


    }

    public void StartGame(int level)
    {
        // Random.Range's int overload excludes its upper bound, so with 20 stages a level of 30
        // picks any index from 0 to 19.
        if (level >= stages.Length)
        {
            level = UnityEngine.Random.Range(0, stages.Length);
        }

        Debug.Log(level);



        // Children are destroyed from the last index down; Destroy takes effect at frame end, so
        // both lists are cleared here as well.
        for (int i = 0; i < mapLayerParent.Length; i++)
        {
            for (int j = mapLayerParent[i].childCount - 1; j >= 0; j--)
            {
                Destroy(mapLayerParent[i].GetChild(j).gameObject);
            }
        }
        itemList.Clear();
        targetList.Clear();
        isCanClick = true;
        CreateMap(level);
    }

    void CreateMap(int level)
    {
        // Builds from a copy of the chosen stage, though the layer data arrays stay shared, since
        // the copy assigns the same array references.
        var stageJo = new XlgxStage(stages[level]);
        mapArray.Clear();

        int allWeiZhiCount = 0;
        int maxHeight = 0;

        foreach (var layer in stageJo.layers)
        {
            if (maxHeight < layer.height)
            {
                maxHeight = layer.height;
            }

            mapArray.Add(new int[layer.width, layer.height]);


            for (int i = 0; i < layer.data.Length; i++)
            {
                // Data is row-major: with width 7, index 15 maps to x = 1, y = 2.
                int x = i % layer.width;
                int y = i / layer.width;
                mapArray[mapArray.Count - 1][x, y] = layer.data[i];
                if (layer.data[i] != 0)
                {
                    allWeiZhiCount++;
                }

            }

        }

        // The tallest layer sets the board scale: over 16 rows gives 0.6, 13 to 16 rows gives 0.8,
        // and otherwise 1.
        if (maxHeight > 16)
        {
            for (int i = 0; i < mapLayerParent.Length; i++)
            {
                mapLayerParent[i].localScale = Vector3.one * 0.6f;
            }
        }
        else if (maxHeight > 12)
        {
            for (int i = 0; i < mapLayerParent.Length; i++)
            {
                mapLayerParent[i].localScale = Vector3.one * 0.8f;
            }
        }
        else
        {
            for (int i = 0; i < mapLayerParent.Length; i++)
            {
                mapLayerParent[i].localScale = Vector3.one;
            }
        }

        //生成符合需求的列表节点
        var itemDatas = GenerateBlocks(allWeiZhiCount);


        // Second pass: each non-zero cell becomes a tile that takes a random entry from itemDatas
        // without replacement; the pool holds at least one entry per cell.
        foreach (var layer in stageJo.layers)
        {
            Transform parent = mapLayerParent[layer.id - 1];

            for (int i = 0; i < layer.data.Length; i++)
            {
                if (layer.data[i] != 0)
                {//生成Cube，设定位置，挂载脚本
                    GameObject cubeObj = Instantiate(tilePrefab, parent);
                    cubeObj.gameObject.SetActive(true);
                    int x = i % layer.width;
                    int y = i / layer.width;
                    cubeObj.name = "item_" + layer.id + "_" + x + "_" + y;

                    // Integer division: for width 7, -(350 / 2) + 25 = -150, so x = 0 sits at -150
                    // and x = 6 at 6 * 60 - 150 = 210; Y subtracts 25 instead.
                    float offsetX = -(layer.width * tileSize / 2) + tileSize / 2;
                    float offsetY = -(layer.height * tileSize / 2) - tileSize / 2;

                    cubeObj.transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(x * (tileSize + gap) + offsetX, y * (tileSize + gap) + offsetY, 0);
                    //找个位置
                    int randomIndex = UnityEngine.Random.Range(0, itemDatas.Count);
                    cubeObj.GetComponent<XLGXItem>().Init(x, y, layer.id - 1, itemDatas[randomIndex]);
                    itemDatas.RemoveAt(randomIndex);

                    itemList.Add(cubeObj);
                }
            }
        }

        UpdateItemInteract();

    }
    //每种类型每次生成3个
    //生成算法可在此修改
    public List<XlgxType> GenerateBlocks(int total)
    {
        List<XlgxType> itemList = new List<XlgxType>();
        var totalCounter = 0;
        // Types are added in triples, so the count rounds total up to a multiple of three: total
        // 10 yields 12 entries, and CreateMap leaves the 2 extra unused.
        while (totalCounter < total)
        {
            var randomType = (XlgxType)UnityEngine.Random.Range(0, Enum.GetValues(typeof(XlgxType)).Length);
            for (int i = 0; i < 3; i++)
            {
                totalCounter++;
                itemList.Add(randomType);
            }
        }



        // 创建随机数生成器
        System.Random rnd = new System.Random();

        // 随机排序列表
        itemList = itemList.OrderBy(x => rnd.Next()).ToList();
        // The shuffle orders the list by a random key per element.
        return itemList;
    }

    public void UpdateItemInteract()
    {
        foreach (var item in itemList)
        {
            item.GetComponent<XLGXItem>().UpdateBtnInteract();
        }
    }

    public void UpdateTarget(GameObject itemObj)
    {
        targetList.Add(itemObj);

        Dictionary<XlgxType, List<GameObject>> typeCount = new ();
        foreach (var target in targetList)
        {
            var itemType = target.GetComponent<XLGXItem>().itemType;
            if (!typeCount.ContainsKey(itemType))
            {
                typeCount[itemType] = new List<GameObject>();
            }
            typeCount[itemType].Add(target);
        }

        foreach (var pair in typeCount)
        {
            // Every held tile of a type with three or more is removed from both lists at once,
            // then shrunk over 0.2 s before being destroyed.
            if (pair.Value.Count >= 3)
            {
                XLGXUIManager.Ins.hitAudio.Play();
                for (int i = 0; i < pair.Value.Count; i++)
                {
                    targetList.Remove(pair.Value[i]);
                    itemList.Remove(pair.Value[i]);
                    pair.Value[i].transform.DOScale(0, 0.2f);
                    Destroy(pair.Value[i], 0.2f);
                }
                
            }
            
        }
        XLGXMap.Ins.isCanClick = true;
        // Checked after matches are cleared, so a sixth tile that completes a triple does not
        // lose; a loss also returns before the win check.
        if (targetList.Count >= 6)
        {
            Debug.Log("Game Over 输");
            XLGXUIManager.Ins.GameOver(false);
            return;
        }
        // The remaining tiles move to slots that match their new list order, closing the gaps left
        // by removed ones.
        for (int i = 0; i < targetList.Count; i++)
        {
            targetList[i].GetComponent<XLGXItem>().MoveToTarget(i);
        }

        if (itemList.Count == 0)
        {
            Debug.Log("Game Over 赢");
            XLGXUIManager.Ins.GameOver(true);
            return;
        }
    }



}


public class XlgxLayer
{
    public int[] data { get; set; }
    public int height { get; set; }
    public int id { get; set; }
    public int width { get; set; }
}

public class XlgxStage
{
    public int stage { get; set; }
    public List<XlgxLayer> layers { get; set; }

    public XlgxStage() { }

    /// <summary>
    /// Creates a new stage and new layer objects, but the data arrays are assigned by reference;
    /// CreateMap only reads them.
    /// </summary>
    public XlgxStage(XlgxStage stage)
    {
        this.stage = stage.stage;
        layers = new List<XlgxLayer>();

        foreach (var layer in stage.layers)
        {
            var newLayer = new XlgxLayer()
            {
                data = layer.data,
                height = layer.height,
                id = layer.id,
                width = layer.width
            };
            layers.Add(newLayer);
        }
    }

}
