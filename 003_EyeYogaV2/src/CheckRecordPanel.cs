/*
 * Loads the current account's check history one page at a time and builds one row per record under
 * Content. It uses HttpApi.CheckAllLog for the data and the Item template for each row. Server
 * check names become localized labels, and each check type formats its own detail text. The page
 * buttons destroy the current rows, move pagemin between 1 and pagemax, and reload; pagemax is
 * recomputed on every load. Vision and contrast-sensitivity rows can get a graph button. That
 * button hands the "right;left" remark to a GaborRecord, which parses it only when clicked and
 * feeds the values to GaborGraph.
 */
using EyeYogaV2.Data;
using EyeYogaV2.Engine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
public class CheckRecordPanel : MonoBehaviour
{
    public Button CheckLogUpPage;
    public Button CheckLogDownPage;
    public Text CheckLogPageMin;
    public Text CheckLogPageMax;
    public GameObject Item;
    public GameObject Content;
    /// <summary>
    /// Current page, 1-based; OnEnable resets it to 1, and the page buttons keep it within
    /// 1..pagemax.
    /// </summary>
    public int pagemin = 1;
    /// <summary>
    /// Set only by SetDataPage from the server total; it stays 0 until a load returns data, so the
    /// next-page button does nothing before then.
    /// </summary>
    public int pagemax;
    public int pageSize = 12;
    public ScrollRect scroll_view;
    public GaborGraph GaborGraph;
    public CheckReport CheckReport;
    /// <summary>
    /// Localized labels looked up once in Awake; in English mode AdaptResult_TSS and
    /// AdaptResult_VIS use them to replace the Chinese keys inside stored detail strings.
    /// </summary>
    string en1, en2, en3, en4, en5, en6, en7, en8, en9;
    /// <summary>
    /// Listeners are added here because Awake runs once; adding them in OnEnable would stack a
    /// duplicate handler each time the panel is shown.
    /// </summary>
    private void Awake()
    {
        CheckLogUpPage.onClick.AddListener(CheckLogUpPageOnClick);
        CheckLogDownPage.onClick.AddListener(CheckLogDownPageOnClick);
        en1 = TipsController.Text("视差");
        en2 = TipsController.Text("左眼视力");
        en3 = TipsController.Text("右眼视力");
        en4 = TipsController.Text("集合度");
        en5 = TipsController.Text("散开度");
        en6 = TipsController.Text("对比度");
        en7 = TipsController.Text("正常");
        en8 = TipsController.Text("斜视");
        en9 = TipsController.Text("不存在");
    }

    // Start is called before the first frame update
    void Start()
    {
        // Both scroll directions are locked because paging, not scrolling, moves through the
        // records.
        scroll_view.horizontal = false;
        scroll_view.vertical = false;
    }
    /// <summary>
    /// Every time the panel is shown it returns to page 1 and fetches that page again from the
    /// server.
    /// </summary>
    private void OnEnable()
    {
        MainScenceStatics.ClearCheckRecords();
        pagemin = 1;
        CheckLogPageMin.text = pagemin.ToString();
        SetDataPage(1);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 检测记录上一页方法
    /// </summary>
    public void CheckLogUpPageOnClick()
    {
        if (pagemin > 1)
        {
            // Old rows are destroyed before the new page is built; Unity removes them at the end
            // of the frame, so the fresh rows take their place in the same frame.
            ClearAll(Content.transform);
            pagemin--;
            CheckLogPageMin.text = pagemin.ToString();
            SetDataPage(pagemin);
        }
    }

    /// <summary>
    /// 检测记录下一页方法
    /// </summary>
    public void CheckLogDownPageOnClick()
    {
        if (pagemin < pagemax)
        {
            ClearAll(Content.transform);
            pagemin++;
            CheckLogPageMin.text = pagemin.ToString();
            SetDataPage(pagemin);
        }
    }

    /// <summary>
    /// 初始化检测历史
    /// </summary>
    public void SetDataPage(int index)
    {
        #region 获取检测历史数据
        // The page number is sent to the server, which returns that page's records plus the
        // overall total.
        Hashtable ret = HttpApi.CheckAllLog(AccountInfo.id, index);
       string code= HashTool.RandHash(ret, "code").ToString();
       string msg= HashTool.RandHash(ret, "msg").ToString();
        Hashtable content = HashTool.ObjAsHashtable(HashTool.RandHash(ret, "content"));
        // int.Parse throws on text that is not a whole number, which stops the page from loading.
        int total = int.Parse(HashTool.RandHash(content, "total").ToString());
        ArrayList data = HashTool.RandHash(content, "data") as ArrayList;
        // The toast only informs the user; the code below still runs, and with a total of 0
        // pagemax becomes 0.
        if (total < 1)
        {
            Toast.toast.Run(TipsController.Text("无记录"), 1.5f);
        }

        if (data != null)
        {
            // Integer ceiling division: a total of 25 gives (25 + 11) / 12 = 3 pages, a total of
            // 24 gives 35 / 12 = 2, and a total of 0 gives 0.
            pagemax = (total + pageSize - 1) / pageSize;
            CheckLogPageMax.text = "/" + pagemax.ToString();
            CheckLogPageMin.text = pagemin.ToString();
            for (int i = 0; i < data.Count; i++)
            {
                Hashtable item = HashTool.ObjAsHashtable(data[i]);
                // Each row is a copy of the Item template parented under Content; it is activated
                // only after all its fields are filled.
                Transform check = Instantiate(Item, Content.transform).transform;
                // Row layout: the first child holds the number text at 0, the type text at 1, the
                // time text and the detail button together at 2, the detail text at 3 and the
                // graph button at 4.
                var checkLogOrderNum = check.GetChild(0).GetChild(0).GetComponent<Text>();
                var checkLogVisionType = check.GetChild(0).GetChild(1).GetComponent<Text>();
                var checkLogTime = check.GetChild(0).GetChild(2).GetComponent<Text>();
                var checkLogDetail = check.GetChild(0).GetChild(2).GetComponent<Button>();


                // Names that AdaptTrainType does not know become an empty string, so none of the
                // per-type branches below match and the row keeps the template's detail text.
                string checkName = AdaptTrainType(item["checkName"].ToString());

                // Rows are numbered across pages with two digits: on page 2, i = 0 gives (2 - 1) *
                // 12 + 0 + 1 = 13, and on page 1 it gives "01".
                checkLogOrderNum.text = string.Format("{0:00}", (index - 1) * 12 + i + 1);
                checkLogVisionType.text = checkName;
                checkLogTime.text = item["loginTime"].ToString();

                String result = item["checkResult"].ToString();
                String details = item["details"].ToString();
                // The remark is optional; when it is missing, gabor stays empty and no graph
                // button can be shown.
                string gabor = string.Empty;
                if (item["remark"] != null)
                {
                    gabor = item["remark"].ToString();
                }
                // The button belongs to a freshly cloned row, so no earlier listener needs
                // removing. The lambda reads the time text when clicked and sets it on CheckReport
                // before activating the report.
                checkLogDetail.onClick.AddListener(() => {  
                    CheckReport.time = checkLogTime.text;
                    CheckReport.gameObject.SetActive(true);
                });

                var Detail = check.GetChild(0).GetChild(3).GetComponent<Text>();
                var GaborDetail = check.GetChild(0).GetChild(4).GetComponent<Button>();
                // The graph button is hidden by default; only the vision and contrast-sensitivity
                // branches can show it again.
                GaborDetail.gameObject.SetActive(false);
                // The comparisons use the same localized labels that AdaptTrainType returned, so
                // they match in either language.
                if (checkName == TipsController.Text("同时视检测"))
                {
                    Detail.text = AdaptResult_TSS(result, details, gabor);
                }
                if (checkName == TipsController.Text("融合视检测"))
                {
                    Detail.text = AdaptResult_RHS(details);
                }
                if (checkName == TipsController.Text("立体视检测"))
                {
                    Detail.text = AdaptResult_LTS(details);
                }
                if (checkName == TipsController.Text("视力检测"))
                {

     
                    // A remark with a ';' holds right-eye data before it and left-eye data after
                    // it; without one, the row gets no graph button.
                    if (gabor.Contains(";"))
                    {
                        GaborRecord gaborRecord = new GaborRecord();
                        gaborRecord.GaborGraph = GaborGraph;
                        // Because the remark contains ';', Split returns at least two parts, so
                        // s[1] exists.
                        string[] s = gabor.Split(';');
                        GaborDetail.gameObject.SetActive(true);
                        GaborDetail.onClick.RemoveAllListeners();
                        GaborDetail.onClick.AddListener(gaborRecord.Show);
                        gaborRecord.RightEyeDetail = s[0];
                        gaborRecord.LeftEyeDetail = s[1];
                    }
                    else
                    {
                        GaborDetail.gameObject.SetActive(false);
                    }
                    Detail.text = AdaptResult_VIS(details);
                }
                if (checkName == TipsController.Text("知觉眼位检测"))
                {
                    // Perceptual eye-position results are stored ready to display, so the remark
                    // text is shown unchanged.
                    Detail.text = gabor;
                    GaborDetail.gameObject.SetActive(false);
                }
                if (checkName == TipsController.Text("对比敏感度检测"))
                {
                    Detail.text = TipsController.Text("请见详情");
                    if (gabor.Contains(";"))
                    {
                        GaborRecord gaborRecord = new GaborRecord();
                        gaborRecord.GaborGraph = GaborGraph;
                        string[] s = gabor.Split(';');
                        GaborDetail.gameObject.SetActive(true);
                        GaborDetail.onClick.RemoveAllListeners();
                        GaborDetail.onClick.AddListener(gaborRecord.Show);
                        gaborRecord.RightEyeDetail = s[0];
                        gaborRecord.LeftEyeDetail = s[1];
                    }
                }
                // Moving each new row to the end keeps the rows in the order the server returned
                // them.
                check.SetAsLastSibling();
                check.gameObject.SetActive(true);
                MainScenceStatics.checkRecords.Add(check.gameObject);
            }
        }
        #endregion
    }
    /// <summary>
    /// Maps server check identifiers to localized labels. Both "visualchack" and "visualchack1"
    /// count as the vision check, and any other name returns an empty string.
    /// </summary>
    private string AdaptTrainType(string name)
    {
        string ret = string.Empty;
        if (name == "simultaneousvisioncheck")
        {
            ret = TipsController.Text("同时视检测");
        }
        else if (name == "fusioncheck")
        {
            ret = TipsController.Text("融合视检测");
        }
        else if (name == "stereopsischeck")
        {
            ret = TipsController.Text("立体视检测");
        }
        else if (name == "visualchack" || name == "visualchack1")
        {
            ret = TipsController.Text("视力检测");
        }
        else if (name == "eyepositioncheck")
        {
            ret = TipsController.Text("知觉眼位检测");
        }
        else if (name == "CSFcheck")
        {
            ret = TipsController.Text("对比敏感度检测");
        }
        return ret;
    }
    /// <summary>
    /// 判断同时视检测结果
    /// </summary>
    /// <param name="r">检测结果</param>
    /// <param name="d">检测详情</param>
    /// <param name="gabor">gabor</param>
    /// <returns></returns>
    private string AdaptResult_TSS(string r, string d, string gabor)
    {
        // The exact detail "对比度:1" is padded to "对比度:1.0"; other values pass through as stored.
        if (d== "对比度:1")
        {
            d = "对比度:1.0";
        }

        if (TipsController.curr_words_key == "en")
        {
            d = d.Replace("对比度", en6);
        }
        // The result key is localized, then joined with the details and the remark by single
        // spaces; for example, an empty remark leaves a trailing space.
        return TipsController.Text(r) + " " + d + " " + gabor;
    }

    /// <summary>
    /// 判断融合视检测结果
    /// </summary>
    /// <param name="d"></param>
    /// <returns></returns>
    private string AdaptResult_RHS(string d)
    {
        if (string.IsNullOrEmpty(d))
        {
            return string.Empty;
        }
        // Details are ';'-separated as FusionCheck writes them, with divergence (散开度) at index 2
        // and convergence (集合度) at index 3; fewer fields throw and the row shows nothing.
        try
        {
            String[] detail = d.Split(';');
            String convergence = detail[2];//散开度
            String divergence = detail[3];//集合度
            StringBuilder result = new StringBuilder();
            // A 0.00° angle is replaced by the "does not exist" label. Both the Chinese and the
            // English forms are checked because stored details may be in either language.
            if (convergence.Contains("散开度:0.00°") || convergence.Contains("Divergence:0.00°"))
            {
                result.Append(TipsController.Text("散开度") + " " + TipsController.Text("不存在"));
            }
            else
            {
                result.Append(convergence);
            }

            result.Append(" ");
            if (divergence.Contains("集合度:0.00°") || divergence.Contains("Convergence:0.00°"))
            {
                result.Append(TipsController.Text("集合度") + " " + TipsController.Text("不存在"));
            }
            else
            {
                result.Append(divergence);
            }
            return result.ToString();
        }
        catch (Exception)
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// 判断立体视检测结果
    /// </summary>
    /// <param name="d"></param>
    /// <returns></returns>
    private string AdaptResult_LTS(string d)
    {
        if (string.IsNullOrEmpty(d))
        {
            return string.Empty;
        }
        try
        {
            StringBuilder result = new StringBuilder();
            // Takes the second ';' field and keeps the text after its first ':'; "x;视差:100" gives
            // "100". Fewer fields throw and are caught, which yields an empty string.
            string value = (d.Split(';')[1]).Split(':')[1];
            result.Append(TipsController.Text("视差"));
            result.Append(" ");
            // A stored zero disparity is shown as the "does not exist" label instead of a number.
            if (d.Contains("视差:0"))
            {
                result.Append(TipsController.Text("不存在"));
            }
            else
            {
                result.Append(value);
            }
            return result.ToString();
        }
        catch (Exception)
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// 判断视力检测结果
    /// </summary>
    /// <param name="d"></param>
    /// <returns></returns>
    private string AdaptResult_VIS(string d)
    {
        if (string.IsNullOrEmpty(d))
        {
            return string.Empty;
        }
        if (TipsController.curr_words_key == "en")
        {
            // In English mode only the two eye labels are translated; the values keep their stored
            // form.
            return d.Replace("左眼视力", en2).Replace("右眼视力", en3);
        }
        else return d;
    }

    #region 清除所有子物体
    /// <summary>
    /// Destroying while iterating works because Unity defers the actual removal until the end of
    /// the frame; each child goes through the class's own static Destroy below.
    /// </summary>
    public static void ClearAll(Transform _transform)
    {
        foreach (Transform child in _transform)
        {
            Destroy(child.gameObject);
        }
    }
    #endregion


    #region 清除物体

    public static void Destroy(GameObject game)
    {
        UnityEngine.Object.Destroy(game);
    }
    #endregion


    /// <summary>
    /// Holds one row's raw right and left remark text. It parses that text only when Show runs, so
    /// a malformed remark causes an error on click rather than while the list loads.
    /// </summary>
    class GaborRecord
    {
        public string RightEyeDetail;
        public string LeftEyeDetail;
        public GaborGraph GaborGraph;
        public void Show()
        {
            // An empty side falls back to six zero values at the spatial frequencies 0.5, 1, 2, 4,
            // 8 and 16 cycles per degree.
            if (RightEyeDetail == "")
            {
                rightEyeEVals = new List<float>() { 0, 0, 0, 0, 0, 0 };
                rightEyeCPDValues = new List<float>() { 0.5f, 1f, 2f, 4f, 8f, 16f };
            }else{
               // Each comma-separated item is "E|CPD": "1.2|0.5,0.8|1" gives E values [1.2, 0.8]
               // and CPD values [0.5, 1]. float.Parse throws on any item that is not a number.
               string[] info1= RightEyeDetail.Split(',');
                 rightEyeEVals = new List<float>();
                 rightEyeCPDValues = new List<float>();
                foreach (string item in info1)
                {
                    string[] data = item.Split('|');
                    rightEyeEVals.Add(float.Parse(data[0]));
                    rightEyeCPDValues.Add(float.Parse(data[1]));
                }
            }
            if (LeftEyeDetail == "")
            {
                leftEyeEVals = new List<float>() { 0, 0, 0, 0, 0, 0 };
                leftEyeCPDValues = new List<float>() { 0.5f, 1f, 2f, 4f, 8f, 16f };
            }
            else
            {
                string[] info2 = LeftEyeDetail.Split(',');
                leftEyeEVals = new List<float>();
                leftEyeCPDValues = new List<float>();
                foreach (string item in info2)
                {
                    string[] data = item.Split('|');
                    leftEyeEVals.Add(float.Parse(data[0]));
                    leftEyeCPDValues.Add(float.Parse(data[1]));
                }
            }

            // The lists are passed to GaborGraph first, and RanderGraph is called only after all
            // four are set.
            GaborGraph.leftEyeEVals = leftEyeEVals;
            GaborGraph.leftEyeCPDValues = leftEyeCPDValues;
            GaborGraph.rightEyeEVals = rightEyeEVals;
            GaborGraph.rightEyeCPDValues = rightEyeCPDValues;
            GaborGraph.RanderGraph();
        }
        /// <summary>
        /// These initial lists are always replaced when Show runs.
        /// </summary>
        public List<float> rightEyeEVals = new List<float>();
        public List<float> rightEyeCPDValues = new List<float>();
        public List<float> leftEyeEVals = new List<float>();
        public List<float> leftEyeCPDValues = new List<float>();
    }
}
