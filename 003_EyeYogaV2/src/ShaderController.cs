/*
 * Runs a stereo depth-ordering round. Six SteroUI tiles get random distinct animal sprites and
 * depth offsets stepped down from the shared BVController.changeDisPix, and the player must click
 * them in the order held in rightQueue. Clicks are converted from screen to canvas units and
 * matched to tile positions. A correct click hides that tile's ImageN child, and clearing all six
 * builds a new round. Right and Wrong change the shared changeDisPix, so the difficulty carries
 * into the next Init.
 */
using EyeYogaV2.Engine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class ShaderController : MonoBehaviour, IPointerClickHandler
{ 
    public List<Sprite> animalsSprites;
    public List<JALLERO.Stero.SteroUI> steroUIs;
    public List<Vector2> positions;

    public Vector2 size;

    private TreatManager.AdjuectData checkData;

    private List<int> numList;  //id的列表

    private Queue<int> rightQueue;//用于判定的队列

    public int rightCount;

    //用于控制如果要退步一级，错误两次才触发改变
    public int wrongCount;

    /// <summary>
    /// Completed rounds needed before the disparity drops; Start sets it to 3.
    /// </summary>
    public int maxRightCount;

    public int lv;

    public string lan_fenkaijuli;

    // Start is called before the first frame update
    void Start()
    {
        JALLERO.Stero.SteroController.gameType = 0;
        BVController.StartTime();
        BVController.ChangeTreatToCurrent();
        JALLERO.Stero.SteroController.steroType = 2;
        JALLERO.Stero.SteroController.ApplyChange();

        transform.parent.GetComponent<Canvas>().worldCamera = JALLERO.Stero.SteroController.CurrentCamera;

        BVController.UI.CloseLTSParamRect();

        rightCount = 0;
        wrongCount = 0;
        maxRightCount = 3; 

        BVController.SetOffsetString2();
        Init();

        lan_fenkaijuli = TipsController.Text("分开距离");
    }

    void Init()
    {
        // numList is a random ordering of 0..5, and rightQueue keeps that same order as the
        // required click order.
        numList = CreateList(6);  //添加6个id
        rightQueue = new Queue<int>();

        // Each sprite index is removed once picked, so the six sprites differ, and at least six
        // sprites are needed.
        List<int> animalIDList=new List<int>(); //动物图片的下表
        for (int i = 0; i < animalsSprites.Count; i++)
        {
            animalIDList.Add(i);
		}

        //生成对应的rightQueue通过队列生成正确顺序判断
        for (int i = 0; i < numList.Count; i++)
        {
            rightQueue.Enqueue(numList[i]);
            Debug.Log("正确顺序 : " + numList[i]);
        }
        //根据id生成对应的动物
        for (int i = 0; i < numList.Count; i++)
		{
            float posx = positions[numList[i]].x;
            float posy = positions[numList[i]].y;

            steroUIs[numList[i]].GetComponent<RectTransform>().anchoredPosition3D = new Vector3(posx, posy, 0);
            steroUIs[numList[i]].GetComponent<RectTransform>().sizeDelta = new Vector2(size.x,size.y);

            int index = UnityEngine.Random.Range(0,animalIDList.Count);
            steroUIs[numList[i]].GetComponent<Image>().sprite = animalsSprites[animalIDList[index]];
            steroUIs[numList[i]].UpdateSprite();
            animalIDList.RemoveAt(index);

            //根据id给反射虚拟景深赋值
            float factor = (6 - i) / 6.0f;
            // Tiles earlier in the click order get more disparity: factor runs from 6/6 down to
            // 1/6. With changeDisPix 60 the offsets are -60, -50, -40, -30, -20 and -10.
            float newOffset = BVController.changeDisPix * factor;
            steroUIs[numList[i]].offset = -newOffset;
            Debug.Log("序号 : " + numList[i] + " , 值 : " + -newOffset);

        }

        //不隐藏方块
        for (int i = 0; i < 6; i++)
        {
            // Each round shows again all six ImageN children hidden by earlier correct clicks.
            transform.Find("Image" + (i + 1)).gameObject.SetActive(true);
        }

        BVController.SetOffsetString2();
    }

    public void OnPointerClick(PointerEventData eventData)
    {

        var canvasScaler = transform.parent.GetComponent<CanvasScaler>();
        var referenceResolution = canvasScaler.referenceResolution;
        // Converts to canvas units measured from the screen centre, scaling each axis on its own.
        // With a 3840×2160 screen and a 1920×1080 reference, a click at (2920, 1080) becomes (500,
        // 0).
        var pos = eventData.position - new Vector2(Screen.width / 2, Screen.height / 2);
        var x = pos.x * canvasScaler.referenceResolution.x / Screen.width;
        var y = pos.y * canvasScaler.referenceResolution.y / Screen.height;
        var p = new Vector2(x, y);

        for (int i = 0; i < positions.Count; i++)
		{
            if (Vector2.Distance(p, positions[i]) <= 200)
			{
                // Only the tile at the head of the queue is accepted; a hit on any other tile
                // counts as wrong.
                int nowId = rightQueue.Peek();
                if (i == nowId)
                {
                    transform.Find("Image" + (i + 1)).gameObject.SetActive(false);
                    rightQueue.Dequeue();
                    //答对播放语音提示
                    Lts_004.GameController.Instance.CorreteCallBack();
                    // The last correct tile ends the round: Right updates the difficulty, then
                    // Init builds a new round using the new changeDisPix.
                    if (rightQueue.Count == 0)
                    {
                        Right();
                        Init();
                    }
                }
                else
                {
                    //答错播放语音提示
                    Wrong();
                    for (int j = 0; j < steroUIs.Count; j++)
                    {
                        // A wrong click at once deepens every tile by GameParam.stereopsis and
                        // keeps the offsets negative, on top of the delayed step in Wrong.
                        float offsetTemp = Mathf.Abs(steroUIs[j].offset);
                        offsetTemp += GameParam.stereopsis;
                        
                        steroUIs[j].offset = -offsetTemp;

                    }
                    Lts_004.GameController.Instance.WrongCallBack();
                }
            }
		}
    }

    /// <summary>
    /// Draws random ids from 0..5 until num distinct ones are collected. num must be 6 or less, or
    /// the loop never ends.
    /// </summary>
    public List<int> CreateList(int num)
	{
        List<int> list=new List<int>();
        int count = 0;
        while(count < num)
		{
            int id = UnityEngine.Random.Range(0,6);
            if (!list.Contains(id))
            {
                list.Add(id);
                count++;
            }            
        }
        return list;
	}

    /// <summary>
    /// Each third completed round lowers changeDisPix by stereopsis, but only while its magnitude
    /// is more than one step above the background offset. For example, 30 against 10 with a step of
    /// 5 gives 25, while 14 stays.
    /// </summary>
    public void Right()
    {
        Debug.Log("Right!!!");        
        rightCount++;
        if (rightCount == maxRightCount)
        {
            rightCount = 0;

            if (Mathf.Abs(BVController.changeDisPix) - Mathf.Abs(StereopsisCheck.OFFSET_BG) > GameParam.stereopsis)
            {
                BVController.changeDisPix -= GameParam.stereopsis;
                
            }
            BVController.SetOffsetString2();

        }
    }

    /// <summary>
    /// Any wrong click resets the round streak. changeDisPix rises only on every second wrong
    /// click, and correct rounds do not reset wrongCount.
    /// </summary>
    public void Wrong()
    {
        rightCount = 0;
        wrongCount++;
        Debug.Log(string.Format("Wrong!!! {0}", wrongCount));
        if (wrongCount < 2)
        {
            return;
        }

        BVController.changeDisPix += GameParam.stereopsis;
        wrongCount = 0;
        
        BVController.SetOffsetString2();

    }
}
