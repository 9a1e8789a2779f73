/*
 * Shows the account's game records one page at a time, using HttpApi.gameRecordLog. Start loads
 * page 1 once. The page buttons destroy the current rows, change pagemin within 1..pagemax and
 * reload. SetDataPage builds one row per record from the Item template, translating type codes and
 * game names into localized text.
 */
using EyeYogaV2.Data;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
public class TrainingRecordsPanel : MonoBehaviour
{
    public Button UpPage;
    public Button DownPage;
    public Text PageMax;
    public GameObject Content;
    public GameObject Item;
    int pagemin = 1;
    int pagemax = 1;
    /// <summary>
    /// Used for the page count; row numbering below uses a literal 12.
    /// </summary>
    int pageSize = 12;
    private void Awake()
    {
    }
    // Start is called before the first frame update
    void Start()
    {
        SetDataPage(pagemin);
    }
    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// 游戏记录上一页按钮
    /// </summary>
    public void OnUpPageClick()
    {
        if (pagemin > 1)
        {
            // Rows are removed before the page changes; Unity's Destroy takes effect at the end of
            // the frame.
            foreach (Transform child in Content.transform)
            {
                Destroy(child.gameObject);
            }
            pagemin--;
            SetDataPage(pagemin);
        }
    }

    /// <summary>
    /// 游戏记录下一页按钮
    /// </summary>
    public void OnDownPageClick()
    {
        if (pagemin < pagemax)
        {
            foreach (Transform child in Content.transform)
            {
                Destroy(child.gameObject);
            }
            pagemin++;
            SetDataPage(pagemin);
        }
    }

    /// <summary>
    /// 初始化游戏记录
    /// </summary>
    /// <param name="index"></param>
    void SetDataPage(int index)
    {
        #region 初始化游戏记录list
        Hashtable ret = HttpApi.gameRecordLog(AccountInfo.id, index);
       string code= HashTool.RandHash(ret, "code").ToString();
       string msg= HashTool.RandHash(ret, "msg").ToString();
        Hashtable content = HashTool.ObjAsHashtable(HashTool.RandHash(ret, "content"));
        // int.Parse throws on text that is not a whole number, which stops the page from loading.
        int total = int.Parse(HashTool.RandHash(content, "total").ToString());
        ArrayList data1 = HashTool.RandHash(content, "data") as ArrayList;


        // The toast is informational only; the rest of the load still runs.
        if (total < 1)
        {
            Toast.toast.Run(TipsController.Text("无记录"), 1.5f);
        }

        if (data1 != null)
        {
            // Ceiling of total / pageSize, converted through a string: a total of 25 gives 2.083,
            // rounded up to 3. A total of 0 gives 0, which is then raised to 1.
            pagemax = int.Parse(Mathf.Ceil((float)total/(float)pageSize).ToString());
            if (pagemax < 1)
            {
                pagemax = 1;
            }
            if (pagemin < 1)
            {
                pagemin = 1;
            }
            // A single label shows the current page and the page count, for example "2/3".
            PageMax.text = pagemin.ToString() + "/" + pagemax.ToString();
            for (int i = 0; i < data1.Count; i++)
            {
                #region 设置单条游戏记录数据
                Hashtable result = HashTool.ObjAsHashtable(data1[i]);
                Transform record = Instantiate(Item, Content.transform).transform;
                // D2 formatting pads the running number to two digits: the first row on page 2 is
                // 13, and the first row on page 1 is "01".
                record.GetChild(0).GetComponent<Text>().text = string.Format("{0:D2}", (index - 1) * 12 + i + 1);
                // Known type codes become localized labels; any other code is shown as received.
                record.GetChild(1).GetComponent<Text>().text = GetType(HashTool.RandHash(result, "type").ToString());
                var gameName=record.GetChild(2).GetComponent<Text>();
                string name=HashTool.RandHash(result, "gameName").ToString();
                // Some server game names are first rewritten to the text keys that TipsController
                // uses, then localized; unknown names are localized as they are.
                string targetName = AdaptName(name);
                gameName.text= TipsController.Text(targetName);
                // Child 3 is not written here; the login time goes to child 4 and the logout time
                // to child 5.
                record.GetChild(4).GetComponent<Text>().text = HashTool.RandHash(result, "loginTime").ToString();
                record.GetChild(5).GetComponent<Text>().text = HashTool.RandHash(result, "logoutTime").ToString();
                record.SetAsLastSibling();
                record.gameObject.SetActive(true);
                #endregion
            }
        }
        #endregion
    }
    string GetType(string index)
    {
        if (index == "SimultaneousVision")
        {
            return TipsController.Text("同时视");
        }
        else if (index == "FusionVision")
        {
            return TipsController.Text("融合视");
        }
        else if (index == "Stereopsis")
        {
            return TipsController.Text("立体视");
        }
        else if (index == "VisualFineness")
        {
            return TipsController.Text("视觉精细");
        }
        else if (index == "VisualStimulation")
        {
            return TipsController.Text("视觉刺激");
        }
        else if (index == "Main")
        {
            return TipsController.Text("主场景");
        }
        else
        {
            return index;
        }
    }


    string AdaptName(string gameName)
    {
        string typeName = string.Empty;
        if (gameName== "打彩蛋")
        {
            typeName = "射彩蛋";
        }
        else if (gameName== "同时视训练")
        {
            typeName = "同时视视频训练";
        }
        else if (gameName== "图像3D运动")
        {
            typeName = "图像3d运动";
        }
        else if (gameName== "融合视训练")
        {
            typeName = "融合视视频训练";
        }
        else if (gameName== "连连消消看")
        {
            typeName = "连线消消看";
        }
        else if (gameName== "远视力")
        {
            typeName = "远视力表";
        }
        else if (gameName== "立体式视频训练")
        {
            typeName = "立体视视频训练";
        }
        else
        {
            typeName = gameName;
        }
        return typeName;
    }
}
