/*
 * Keeps the app's shared static state for treatment plans, check results and adjustment
 * parameters, and converts pixels and canvas units into centimetres, degrees or arc seconds of
 * disparity. Check results come in through SetChackResult, are kept per stage in Edata for
 * software type 2, are read back by GetLastCheck from default JSON, Edata or HttpApi, and
 * AdjustSetting parses them into GameParam.data. The per-stage switches all key off currentStage,
 * whose values 0 to 4 line up with Projectid - 1 in treatPlanLists. As a component, Update counts
 * UseTime down during play and, when it runs out, shows a completion box and returns to the main
 * scene, with a right-eye-then-left-eye path for plans marked "右眼+左眼".
 */
using DG.Tweening;
using EyeYogaV2.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using static EyeYogaV2.Engine.TreatManager;

namespace EyeYogaV2.Engine
{

    /// <summary>
    /// Nearly everything here is static; only Awake, Update, CloseAfterSeconds and
    /// SetCurrentStageOffline need an instance, so the countdown in Update runs only while a scene
    /// object carries this component.
    /// </summary>
    public class TreatManager : MonoBehaviour
    {
        /// <summary>
        /// 训练类型 (currentStage)
        /// </summary>
        public enum VisionTrainType { SimultaneousVision = 0, FusionVision = 1, SteroVison = 2, VisionAcuity = 3, VisionAcuity1 = 4 }

        /// <summary>
        /// 主导眼 (同时视检测结果 AdjuectData.mainEye)
        /// </summary>
        public enum EyeType { 左眼为主导眼, 右眼为主导眼, 左眼被抑制, 右眼被抑制, 正常, 斜视 }

        /// <summary>
        /// 右眼+左眼 方案的完成状态 (TreatPlan.eyeCompletedStatus)
        /// </summary>
        public enum EyeCompletedStatus { NoComplete = 0, LeftComplete = 1 }

        /// <summary>
        /// While false, GetLastCheck reads the built-in default JSON instead of calling HttpApi.
        /// </summary>
        public static bool IsLogin = false;

        /// <summary>
        /// Plans are matched to stages through Projectid - 1, so a Projectid of 4 is stage 3; the
        /// completion checks, ExistInTreatPlan and GetTreatInfoByStage all scan this list.
        /// </summary>
        public static List<TreatPlan> treatPlanLists = new List<TreatPlan>();

        #region 病例记录

        public static List<CaseRecord> caseRecords = new List<CaseRecord>();

        public static CaseInfo caseInfo;

        public static DoctorInfo doctorInfo;
        #endregion
        /// <summary>
        /// A single shared instance that GetLiTiValue and GetSanKaiJiHeValue overwrite and return,
        /// so any caller holding it sees later overwrites.
        /// </summary>
        public static ValueGetInfo dataInfo = new ValueGetInfo();
        /// <summary>
        /// Inputs for MathMiao and LiTiShiMiao: pos is turned into the distance d in centimetres,
        /// and PD, d and D feed the arc-second formula; the defaults are PD 5, d 1, D 50.
        /// </summary>
        public class MiaoInfo
        {
            public float pix; //屏幕像素
            public float value_pix; //表格集合室的值
            public float value_du; //度分秒
            public float PD = 5;
            public float d = 1;
            public float D = 50;
            public float pos = 8;
        }

        /// <summary>
        /// jihe and jiheV are filled from AdjuectData.dispersed, sankai and sankaiV from
        /// polymerization.
        /// </summary>
        public class ValueGetInfo
        {
            public float jihe;
            public float sankai;

            public float jiheV;
            public float sankaiV;
        }
        /// <summary>
        /// Four shared instances; MathMiao writes the d field of whichever two it is given.
        /// </summary>
        public static MiaoInfo arrow_MiaoInfo = new MiaoInfo();
        public static MiaoInfo bg_MiaoInfo = new MiaoInfo();
        public static MiaoInfo Info_SanKai = new MiaoInfo();
        public static MiaoInfo Info_JiHe = new MiaoInfo();
        /// <summary>
        /// Mutates both arguments by replacing each d with the centimetre length of twice its pos,
        /// then returns the background's arc-second value minus the arrow's, so a positive result
        /// means the background value is the larger.
        /// </summary>
        public static float MathMiao(MiaoInfo info_Arrow, MiaoInfo info_Bg)
        {
            info_Arrow.d = MathDistanceCM(info_Arrow.pos * 2);
            info_Bg.d = MathDistanceCM(info_Bg.pos * 2);
            float huxudu_ab = LiTiShiMiao(info_Bg.PD, info_Bg.d, info_Bg.D);
            float huxudu_av = LiTiShiMiao(info_Arrow.PD, info_Arrow.d, info_Arrow.D);
            return huxudu_ab - huxudu_av;
        }

        /// <summary>
        /// With the steps combined, dpi cancels out and the result is 0.0254 * nowPos * canvasWidth
        /// / Screen.width; for example nowPos 16 on a canvas as wide as the screen gives 16 *
        /// 0.0254 = 0.4064.
        /// </summary>
        public static float MathDistanceCM(float nowPos)
        {
            //1.获取屏幕分辨率
            float dpi = Screen.dpi;
            //2.将屏幕位置的px转换成UGUI上的宽度
            //3.获取canvas的宽度
            float canvasWidth = GameObject.Find("Canvas").transform.GetComponent<CanvasScaler>().GetComponent<RectTransform>().rect.width;
            //4.做比例换算，按照屏幕的这些分辨率的比例来换算出对应的UGUI上的像素比例。算出运行后屏幕对应到canvas上的坐标
            canvasWidth = nowPos * dpi / Screen.width * canvasWidth;

            //1英寸==2.54cm
            return float.Parse((2.54f * canvasWidth / dpi * 0.01f).ToString());
        }

        /// <summary>
        /// Scales screen pixels to reference-resolution units: with a reference width of 1920 on a
        /// 3840-pixel screen, 100 px becomes 50.
        /// </summary>
        public static float MathDistance_PixToPos(float pix)
        {
            CanvasScaler canvasScaler = GameObject.Find("Canvas").transform.GetComponent<CanvasScaler>();

            return (pix * canvasScaler.referenceResolution.x) / Screen.width;
        }

        /// <summary>
        /// Inverse of MathDistance_PixToPos: with the same 1920 reference and 3840 screen, 50 units
        /// become 100 px.
        /// </summary>
        public static float MathDistance_PosToPix(float pos)
        {
            CanvasScaler canvasScaler = GameObject.Find("Canvas").transform.GetComponent<CanvasScaler>();

            return pos * Screen.width / canvasScaler.referenceResolution.x;
        }

        /// <summary>
        /// Computes an angle from the pupil distance PD, offset d and viewing distance D via the
        /// helper length a and three arctangents; with PD 5, d 1, D 50 the helper a is 1000 / 402,
        /// about 2.49.
        /// </summary>
        public static float LiTiShiMiao(float PD, float d, float D)
        {
            float a = (PD * D * (PD - d)) / (2 * d * d + 2 * D * (PD - d));
            float A1 = Mathf.Atan((D * d) / (PD - d));
            float A2 = Mathf.Atan(a / D);
            float A3 = Mathf.Atan((PD - a) / D);
            // Radians are converted to degrees and then multiplied by 3600 to give arc seconds.
            return 2 * (A2 + A3 - A1) * Mathf.Rad2Deg * 3600;
        }

        /// <summary>
        /// Maps the dropdown index to a fixed value in 10-step increments: index 0 gives 60 down to
        /// index 4 giving 20, and any other index, negative or larger, also gives 20.
        /// </summary>
        public static int InitMiao(Dropdown d, Dropdown e = null)
        {
            //参考范围    (a,b)
            //上说明方向  弧度越大
            //下说明方向  弧度越小
            if (d.value == 0)
            {
                return 60;
            }
            if (d.value == 1)
            {
                return 50;
            }
            if (d.value == 2)
            {
                return 40;
            }
            if (d.value == 3)
            {
                return 30;
            }
            if (d.value == 4)
            {
                return 20;
            }
            return 20;
        }
        /// <summary>
        /// Multiplies by Screen.dpi to get screen pixels, rescales to canvas width and rounds up;
        /// with vvv 1, dpi 96 and a canvas as wide as the screen the result is 96.
        /// </summary>
        public static float Get_ShaderOffect(float vvv)
        {
            var canvasScaler = GameObject.Find("Canvas").GetComponent<CanvasScaler>();
            vvv = vvv * Screen.dpi / Screen.width * canvasScaler.GetComponent<RectTransform>().rect.width;

            return Mathf.Ceil(vvv);
        }
        /// <summary>
        /// Reverses Get_ShaderOffect without rounding, so 96 canvas units at dpi 96 on a matching
        /// canvas give back 1.
        /// </summary>
        public static float Get_PosOffect(float vvv)
        {
            var canvasScaler = GameObject.Find("Canvas").GetComponent<CanvasScaler>();
            vvv = vvv / canvasScaler.GetComponent<RectTransform>().rect.width * Screen.width / Screen.dpi;
            return vvv;
        }

        /// <summary>
        /// Re-reads the fusion check through AdjustSetting, keeps the result in data2022, and
        /// copies the values into both the plain and the V fields of the shared dataInfo.
        /// </summary>
        public static ValueGetInfo GetLiTiValue()
        {
            data2022 = AdjustSetting("fusioncheck");
            dataInfo.jihe = data2022.dispersed;
            dataInfo.sankai = data2022.polymerization;
            dataInfo.jiheV = data2022.dispersed;
            dataInfo.sankaiV = data2022.polymerization;
            return dataInfo;
        }
        /// <summary>
        /// Same refresh as GetLiTiValue, but jiheV and sankaiV keep whatever an earlier call
        /// stored.
        /// </summary>
        public static ValueGetInfo GetSanKaiJiHeValue()
        {
            data2022 = AdjustSetting("fusioncheck");
            dataInfo.jihe = data2022.dispersed;
            dataInfo.sankai = data2022.polymerization;
            return dataInfo;
        }


        /// <summary>
        /// The offset is doubled and measured from dpi in centimetres, then turned into a full
        /// angle as 2 * atan(half length / distance); for offset 48 at dpi 96 the length is 2.54
        /// cm, and at 50 cm that is about 2.91 degrees.
        /// </summary>
        public static float PixToDegInFusion(float offset)
        {
            //缩放过后屏幕像素的长度的一般
            float screenLength = Mathf.Abs(offset * 2) / Screen.dpi * 2.54f; // screen dpi * 2 转换成的像素值转cm
            float dis = Edata.CheckDistanceCM();
            float fDeg = 0;
            // CheckDistanceCM returns -1 when it has no distance, and the fixed factors in this
            // branch take its place.
            if (dis == -1)
            {
                fDeg = 2 * Mathf.Atan(screenLength * 27.4545f / 2 / 600) * Mathf.Rad2Deg;
            }
            else
            {
                fDeg = 2 * Mathf.Atan(screenLength / 2 / dis) * Mathf.Rad2Deg;
            }

            // The sign is flipped so a positive offset yields a negative angle: the 2.91 degree
            // example is returned as -2.91.
            if (offset > 0)
            {
                fDeg = -fDeg;
            }

            return fDeg;
        }

        /// <summary>
        /// Uses StereopsisCheck.OFFSET_DPI rather than Screen.dpi, so the result does not depend on
        /// the device's reported dpi; each value is the tangent of half the angle over distance D.
        /// </summary>
        public static float PixToDegInStero(float offset_pix, float offset_bg_pix)
        {
            //像素点
            float dpi = StereopsisCheck.OFFSET_DPI;
            //CM
            float offset_cm = offset_pix / dpi * 2.54f;//物体偏移值
            float offset_bg_cm = offset_bg_pix / dpi * 2.54f;//背景偏移值
            float D = StereopsisCheck.DISTANCE;//测量距离
            float PD = 5;
            float d = (PD + offset_cm) / (2 * D);
            float d_bg = (PD + offset_bg_cm) / (2 * D);

            // Both angles are doubled and turned into arc seconds, and the object-minus-background
            // difference is positive when the object offset exceeds the background's.
            float A1 = Mathf.Atan(d) * 2 * Mathf.Rad2Deg * 3600f;
            float A2 = Mathf.Atan(d_bg) * 2 * Mathf.Rad2Deg * 3600f;
            return A1 - A2;
        }

        /// <summary>
        /// Takes absolute values before doubling, so the sign of either offset has no effect on the
        /// result.
        /// </summary>
        public static float UnitToDegInStero(float offset, float offset_bg)
        {
            float offset_pix = Mathf.Abs(offset) * 2;
            float offset_bg_pix = Mathf.Abs(offset_bg) * 2;
            return PixToDegInStero(offset_pix, offset_bg_pix);
        }

        /// <summary>
        /// Converts canvas units to screen pixels: on a canvas 1920 wide shown on a 3840-pixel
        /// screen, 10 units become 20 px.
        /// </summary>
        public static float UnitToPix(float units, CanvasScaler canvasScaler)
        {
            //画布上的宽度
            float canvasScale = canvasScaler.GetComponent<RectTransform>().rect.width;
            //屏幕与画布的分辨率比例
            float screenAndcanvasScale = (float)Screen.width / canvasScale;
            //画布比例偏移值 * 屏幕与画布的分辨率比例 = 物体实际偏移的屏幕像素值
            return units * screenAndcanvasScale;

        }

        /// <summary>
        /// 立体知觉的转换表现形式
        /// </summary>
        /// <param name="miao"></param>
        /// <returns></returns>
        public static string DegToStringInStero(float miao)
        {
            return string.Format("{0}：{1:F2}″", TipsController.Text("视差"), miao);
        }

        /// <summary>
        /// The text lookup key is built as "开始" + m + "训练", so m must be the middle part of an
        /// existing key rather than a full message.
        /// </summary>
        public static void BoxMsg(string m = "提示")
        {
            Debug.Log("显示提示-----------------" + m);
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("msg", TipsController.Text("开始" + m + "训练"));
            dict.Add("style", "notice");
            ComponentManager.LoadComponent("debugger", dict);
        }

        /// <summary>
        /// Listeners are cleared before each button is wired, so only these handlers remain on the
        /// returned panel: Cancel hides it, Sure quits the application.
        /// </summary>
        public static void BoxMsgQuite(string m = "确定关闭软件？")
        {
            Debug.Log("<color=yellow>  box quite:" + m + "   </color>");

            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("msg", TipsController.Text(m));
            dict.Add("style", "");
            var go = ComponentManager.LoadComponent("debugger", dict).gameObject.transform;
            go.Find("Image/Image/Cancel").GetComponent<Button>().onClick.RemoveAllListeners();
            go.Find("Image/Image/Cancel").GetComponent<Button>().onClick.AddListener(delegate ()
            {
                go.gameObject.SetActive(false);
                Debug.Log("2222");
            });

            go.Find("Image/Image/Sure").GetComponent<Button>().onClick.RemoveAllListeners();
            go.Find("Image/Image/Sure").GetComponent<Button>().onClick.AddListener(delegate ()
            {
                Application.Quit();
            });
        }

        /// <summary>
        /// Unlike BoxMsg, m is used directly as the lookup key.
        /// </summary>
        public static void Box_Msg(string m = "提示")
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            string message = TipsController.Text(m);
            dict.Add("msg", message);
            dict.Add("style", "notice");
            ComponentManager.LoadComponent("debugger", dict);
        }

        /// <summary>
        /// msg is shown as given without lookup; hiding Cancel and Close leaves Sure, which quits
        /// the application, as the only way out.
        /// </summary>
        public static void BoxMsg_Finish_Alert(string msg)
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("msg", msg);
            dict.Add("style", "");
            var go = ComponentManager.LoadComponent("debugger", dict).gameObject.transform;
            var btn_Cancel = go.Find("Image/Image/Cancel").GetComponent<Button>();
            var btn_Start = go.Find("Image/Image/Sure").GetComponent<Button>();
            var btn_Close = go.Find("Image/Image/Close").GetComponent<Button>();
            btn_Cancel.onClick.RemoveAllListeners();
            btn_Start.onClick.RemoveAllListeners();
            btn_Close.onClick.RemoveAllListeners();
            btn_Cancel.gameObject.SetActive(false);
            btn_Close.gameObject.SetActive(false);
            btn_Start.onClick.AddListener(delegate ()
            {
                Application.Quit();
            });
        }

        /// <summary>
        /// The style is fixed when the box is built, but forcedTerminationGame is read again when
        /// Sure is clicked, so the navigation to the main scene follows the flag's value at click
        /// time.
        /// </summary>
        public static void _BoxMsg(string str)
        {
            Cursor.visible = true;
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("msg", str);
            dict.Add("style", "notice");
            if (!GameParam.forcedTerminationGame)
            {
                dict["style"] = "";
            }
            var go = ComponentManager.LoadComponent("debugger", dict).gameObject.transform;
            go.GetChild(0).GetChild(0).Find("Sure").GetComponent<Button>().onClick.RemoveAllListeners();
            go.GetChild(0).GetChild(0).Find("Sure").GetComponent<Button>().onClick.AddListener(delegate ()
            {
                go.gameObject.SetActive(false);
                if (GameParam.forcedTerminationGame)
                {
                    MainScene.fromState = 4;
                    MainScene.topState = 3;
                    SceneManager.BackToMain();
                }

            });
        }

        #region
        #region 检查记录
        /// <summary>
        /// Returns a record with code "4000" when the response is null or its code is not "10000",
        /// and returns null when anything in parsing throws, such as a missing key or a bad date,
        /// so callers must handle both.
        /// </summary>
        public static EyeYogaV2.Data.CheckRecord GetLastCheck(string checkSceneName)
        {
            try
            {
                EyeYogaV2.Data.CheckRecord res = new EyeYogaV2.Data.CheckRecord();
                Hashtable r;


                // 是单机版或强视工具  不登录采用默认数据
                if (Loading.softWareType == 2 || Loading.softWareType == 3 || !IsLogin)
                {
                    r = JSON.jsonDecode(ApiDefaultJson.checkRecordByUser) as Hashtable;
                }
                else
                {
                    r = HttpApi.CheckRecordNew(EyeYogaV2.Data.AccountInfo.id, checkSceneName);
                }

                if (r == null)
                {
                    res.code = "4000";
                    res.msg = "检查记录为空";
                    return res;
                }
                // r["code"] or r["msg"] missing throws here, which the catch turns into a null
                // result.
                var code = r["code"].ToString();
                var msg = r["msg"].ToString();
                res.code = code;
                res.msg = msg;
                if (code != "10000")
                {
                    res.code = "4000";
                    res.msg = "检查记录为空";
                    Debug.LogError(code);
                    return res;
                }

                // 给保参数赋值
                Hashtable web_msg = r["content"] as Hashtable;
                // DateTime.Parse uses the current culture; a string it cannot read throws and ends
                // in the null return.
                res.loginTime = DateTime.Parse(web_msg["loginTime"].ToString());
                res.logoutTime = DateTime.Parse((string)web_msg["logoutTime"].ToString());
                res.type = (string)web_msg["type"].ToString();
                res.result = (string)web_msg["checkResult"].ToString();
                res.details = (string)web_msg["details"].ToString();
                res.checkMode = (string)web_msg["checkMode"].ToString();

                // 单机版本的时候 修改数据
                if (Loading.softWareType == 2)
                {

                    // The local override is picked by currentStage, not by checkSceneName; a stage
                    // outside 0 to 4 keeps the values read above, and Edata falls back to the
                    // matching *_def constant when a key is unset.
                    switch (currentStage)
                    {
                        // 第一关同时视
                        case 0:
                            res.type = "simultaneousvisioncheck";
                            res.result = Edata.GetData("checkRecordResults1", checkRecordResults1_def);
                            res.details = Edata.GetData("checkRecordDetails1", checkRecordDetails1_def);
                            break;
                        case 1:
                            res.type = "fusioncheck";
                            res.result = Edata.GetData("checkRecordResults2", checkRecordResults2_def);
                            res.details = Edata.GetData("checkRecordDetails2", checkRecordDetails2_def);
                            break;
                        case 2:
                            res.type = "stereopsischeck";
                            res.result = Edata.GetData("checkRecordResults3", checkRecordResults3_def);
                            res.details = Edata.GetData("checkRecordDetails3", checkRecordDetails3_def);
                            break;
                        case 3:
                            res.type = "VisualFineness";
                            res.result = Edata.GetData("checkRecordResults4", checkRecordResults4_def);
                            res.details = Edata.GetData("checkRecordDetails4", checkRecordDetails4_def);
                            break;
                        case 4:
                            res.type = "VisualStimulation";
                            res.result = Edata.GetData("checkRecordResults5", checkRecordResults5_def);
                            res.details = Edata.GetData("checkRecordDetails5", checkRecordDetails5_def);
                            break;
                    };
                }
                return res;
            }
            catch (Exception e)
            {
                Debug.Log("获取检查记录为  0" + e);
                return null;
            }

        }

        /// <summary>
        /// Only when the scene just left was a Check scene; writes lastCheckResult and
        /// lastCheckDetails under the same Edata keys that GetLastCheck reads.
        /// </summary>
        public static void SaveCheckResultLocal()
        {
            if (SceneManager.lastSceneInfo.sceneType == SceneType.Check)
            {
                switch (currentStage)
                {
                    // 第一关同时视
                    case 0:
                        Edata.SetData("checkRecordResults1", lastCheckResult);
                        Edata.SetData("checkRecordDetails1", lastCheckDetails);
                        break;
                    case 1:
                        Edata.SetData("checkRecordResults2", lastCheckResult);
                        Edata.SetData("checkRecordDetails2", lastCheckDetails);
                        break;
                    case 2:
                        Edata.SetData("checkRecordResults3", lastCheckResult);
                        Edata.SetData("checkRecordDetails3", lastCheckDetails);
                        break;
                    case 3:
                        Edata.SetData("checkRecordResults4", lastCheckResult);
                        Edata.SetData("checkRecordDetails4", lastCheckDetails);
                        break;
                    case 4:
                        Edata.SetData("checkRecordResults5", lastCheckResult);
                        Edata.SetData("checkRecordDetails5", lastCheckDetails);
                        break;
                };

            }
        }
        #endregion
        #region 调节参数获取

        /// <summary>
        /// Holds the last value AdjustSetting returned for "fusioncheck", set by GetLiTiValue and
        /// GetSanKaiJiHeValue.
        /// </summary>
        public static AdjuectData data2022;

        /// <summary>
        /// Parameters parsed from the check records: disPix for stereo offset, dispersed and
        /// polymerization for fusion, one colour per eye with Alpha applied to one of them by
        /// SetColor, and el and er as text.
        /// </summary>
        public class AdjuectData
        {
            public float disPix;
            public float dispersed;
            public float polymerization;
            public float E;
            public string mode = "红蓝眼镜（右蓝）";
            public Color colorL = Color.red;
            public Color colorR = Color.cyan;
            // 主导眼·选项(左眼为主导眼，右眼为主导眼，左眼被抑制，右眼被抑制，正常，斜视)
            public string mainEye = "右眼为主导眼";
            public float Alpha = 1;
            /// 视力 左眼
            public string el = "0.05";
            /// 视力 右眼
            public string er = "0.05";
        }
        /// <summary>
        /// Returns GameParam.CopyCheck() when no update is needed or after parsing; on an empty
        /// name or a failed record it returns GameParam.data itself; each scene case clears its own
        /// NeedUpdate flag once parsed.
        /// </summary>
        public static AdjuectData AdjustSetting(string gameName)
        {
            if (!BLL.NeedUpdateAdjustData())
            {
                return GameParam.CopyCheck();
            }

            if (gameName == null || gameName == "")
            {
                Debug.LogError("获取参数,参数不能为空");
                return GameParam.data;
            }

            CheckRecord checkRecord = GetLastCheck(gameName);
            if (checkRecord == null || checkRecord.code != "10000")
            {
                MessageBox.ShowMessageBox("获取检测数据失败", null, null, MessageBox.Style.OK);
                return GameParam.data;
            }

            switch (gameName)
            {
                case "stereopsischeck":
                    GameParam.data.mode = checkRecord.checkMode;
                    // With details "视差:24.00 ;视差:0.00″" the first segment's value "24.00 " parses
                    // as 24; a zero, or anything larger in magnitude than OFFSET_START, is
                    // replaced by |OFFSET_START|, while a smaller negative value keeps its sign.
                    float tempDegInfo = float.Parse(checkRecord.details.Split(';')[0].Split(':')[1]);
                    if (tempDegInfo == 0)
                    {
                        tempDegInfo = Mathf.Abs(StereopsisCheck.OFFSET_START);
                    }
                    else
                    {
                        if (Mathf.Abs(tempDegInfo) > Mathf.Abs(StereopsisCheck.OFFSET_START))
                        {
                            tempDegInfo = Mathf.Abs(StereopsisCheck.OFFSET_START);
                        }
                    }
                    GameParam.data.disPix = tempDegInfo;
                    // Known modes set the colours; any other mode string is reset to the
                    // right-blue name but the colours already in GameParam.data are left as they
                    // are.
                    if (GameParam.data.mode == "红蓝眼镜（右蓝）")
                    {
                        GameParam.data.colorL = Color.red;
                        GameParam.data.colorR = Color.cyan;
                    }
                    else if (GameParam.data.mode == "红蓝眼镜（左蓝）")
                    {
                        GameParam.data.colorL = Color.cyan;
                        GameParam.data.colorR = Color.red;
                    }
                    else
                    {
                        GameParam.data.mode = "红蓝眼镜（右蓝）";
                    }
                    GameParam.NeedUpdate_Stereopsis = false;
                    break;
                case "fusioncheck":
                    GameParam.data.mode = checkRecord.checkMode;
                    string[] inFar = checkRecord.details.Split(';');
                    // With details "集合距离:4;散开距离:4;..." both values are 4, so dispersed becomes 4 *
                    // jh_training_initial_value + fusionVisualSet and polymerization 4 *
                    // sk_training_initial_value + fusionOpticDispersion.
                    float jh_value = float.Parse(inFar[0].Split(':')[1]);
                    float sk_value = float.Parse(inFar[1].Split(':')[1]);
                    GameParam.data.dispersed = jh_value * GameParam.jh_training_initial_value + GameParam.fusionVisualSet;
                    GameParam.data.polymerization = sk_value * GameParam.sk_training_initial_value + GameParam.fusionOpticDispersion;

                    // In right-blue mode the colours are left as GameParam.data already had them.
                    if (GameParam.data.mode == "红蓝眼镜（右蓝）")
                    {

                    }
                    else if (GameParam.data.mode == "红蓝眼镜（左蓝）")
                    {

                        GameParam.data.colorR = Color.red;
                        GameParam.data.colorL = Color.cyan;
                    }
                    else
                    {
                        GameParam.data.mode = "红蓝眼镜（右蓝）";
                    }
                    GameParam.NeedUpdate_FusionVision = false;
                    break;
                case "simultaneousvisioncheck":
                    GameParam.data.mode = checkRecord.checkMode;
                    string[] AlphaTemp = (checkRecord.details.Split(':'));
                    GameParam.data.Alpha = float.Parse(AlphaTemp[1] + 0.ToString());
                    // Colours are reset to opaque red left and cyan right before SetColor, so its
                    // default rules start from a known state.
                    GameParam.data.colorL = new Color(1, 0, 0, 1);
                    GameParam.data.colorR = new Color(0, 1, 1, 1);
                    GameParam.data.mainEye = checkRecord.result;
                    SetColor(ref GameParam.data);
                    GameParam.NeedUpdate_SimultaneousVision = false;
                    break;
                case "visualchack":
                case "visualchack1":
                    // With "左眼视力:0.05;右眼视力:0.05" this stores "0.05" for each eye as text; both
                    // scene names share this parsing.
                    string[] vl_vr = checkRecord.details.Split(';');
                    GameParam.data.el = vl_vr[0].Split(':')[1];
                    GameParam.data.er = vl_vr[1].Split(':')[1];
                    GameParam.NeedUpdate_Visual = false;
                    break;
            }


            return GameParam.CopyCheck();
        }

        /// <summary>
        /// 根据检查结果设置颜色
        /// </summary>
        /// <param name="data"></param>
        public static void SetColor(ref AdjuectData data)
        {
            // 默认规则  即红蓝眼镜（右蓝）
            if (data.mainEye == "左眼为主导眼" || data.mainEye == "左眼被抑制")
            {
                data.colorL = new Color(1, 0, 0, 1);
                data.colorR = new Color(0, 1, 1, data.Alpha);
            }
            if (data.mainEye == "右眼为主导眼" || data.mainEye == "右眼被抑制")
            {
                data.colorL = new Color(1, 0, 0, data.Alpha);
                data.colorR = new Color(0, 1, 1, 1);
            }
            if (data.mainEye == checkRecordResults1_def || data.mainEye == "斜视")
            {
                data.colorL = new Color(1, 0, 0, 1);
                data.colorR = new Color(0, 1, 1, 1);
                data.Alpha = 1f;
            }

            // 特殊规则  除了第一关的红蓝眼镜（左蓝）
            if (data.mode == "红蓝眼镜（左蓝）")
            {
                if (data.mainEye == "左眼为主导眼" || data.mainEye == "左眼被抑制")
                {
                    data.colorL = new Color(0, 1, 1, 1);
                    data.colorR = new Color(1, 0, 0, data.Alpha);
                }
                if (data.mainEye == "右眼为主导眼" || data.mainEye == "右眼被抑制")
                {
                    data.colorL = new Color(0, 1, 1, data.Alpha);
                    data.colorR = new Color(1, 0, 0, 1);
                }
                if (data.mainEye == checkRecordResults1_def || data.mainEye == "斜视")
                {
                    data.colorL = new Color(1, 0, 0, 1);
                    data.colorR = new Color(0, 1, 1, 1);
                    data.Alpha = 1f;
                }
            }
        }
        #endregion
        #endregion
        #region
        /// <summary>
        /// Start of the span uploaded by UpgameRecordLogInGame; set by Awake, UpdateLastTrainTime
        /// and each successful upload.
        /// </summary>
        public static DateTime lastTrainTime;
        public static string lastCheckResult;
        public static string lastCheckDetails;
        public static string lastGaborCheckResult;
        public static DateTime loginTime;

        /// <summary>
        /// Fallbacks used by GetLastCheck for software type 2 when Edata holds nothing; each keeps
        /// the "label:value" pairs separated by ';' that AdjustSetting splits.
        /// </summary>
        public const string checkRecordDetails1_def = "对比度:1";
        public const string checkRecordDetails2_def = "集合距离:4;散开距离:4;集合度:0.00°;散开度:0.00°";
        public const string checkRecordDetails3_def = "视差:24.00 ;视差:0.00″";
        public const string checkRecordDetails4_def = "左眼视力:0.05;右眼视力:0.05";
        public const string checkRecordDetails5_def = "左眼视力:0.05;右眼视力:0.05";
        public const string checkRecordResults1_def = "正常";
        public const string checkRecordResults2_def = checkRecordDetails2_def;
        public const string checkRecordResults3_def = checkRecordDetails3_def;
        public const string checkRecordResults4_def = checkRecordDetails4_def;
        public const string checkRecordResults5_def = checkRecordDetails5_def;


        public static int gameRecordId = 0;

        public static string admin_bear_token;
        public static string admin_acc;


        public static void UpdateLastTrainTime()
        {
            lastTrainTime = DateTime.Now;
        }

        /// <summary>
        /// Splits today's date as year, month and day, so t 0 gives the four-digit year, 1 the
        /// month and 2 the day; any other index throws.
        /// </summary>
        public static string GetTimeNew(int t)
        {
            return DateTime.Now.ToString("yyyy-MM-dd").Split('-')[t];
        }

        /// <summary>
        /// The stamp is read as milliseconds, since one millisecond is 10,000 ticks, and added to
        /// the Unix epoch converted to local time; 1000 gives one second past that epoch.
        /// </summary>
        public static DateTime ConvertTSToDateTime(long timeStamp)
        {
            DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            TimeSpan span = new TimeSpan(timeStamp * 10000L);
            return startTime.Add(span);
        }


        /// <summary>
        /// Skipped for software type 2; uploads one record spanning lastTrainTime to now, and only
        /// a "10000" reply moves lastTrainTime forward so the next upload starts from there.
        /// </summary>
        public static async Task UpgameRecordLogInGame()
        {
            if (Loading.softWareType == 2)
            {
                return;
            }
            Hashtable data = new Hashtable();
            data.Add("userId", AccountInfo.id);
            data.Add("gameId", "0");
            data.Add("loginTime", lastTrainTime.ToString("yyyy-MM-dd HH:mm:ss"));
            data.Add("logoutTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            data.Add("gameMode", Edata.GetData("3DMode", "0"));
            data.Add("score", LastGameScore.ToString());
            data.Add("accuracy", "0");
            data.Add("type", SceneManager.currentSceneInfo.treatmentType.ToString());
            data.Add("gameName", SceneManager.currentSceneInfo.serverName); // 名字替换
            data.Add("gameDate", "0");
            // ExecuteSynchronously runs the continuation on the thread that completed the request;
            // a reply with a code other than "10000" is neither shown nor retried.
            await HttpApi.WgameRecordLog(data).ContinueWith(r =>
           {
               if (!r.IsFaulted)
               {
                   if (r.Result["code"].ToString() == "10000")
                   {
                       Debug.Log("上传训练记录成功！");
                       TreatManager.lastTrainTime = DateTime.Now;
                   }
               }
               else
               {
                   MessageBox.ShowMessageBox("网络连接异常，请检查网络后重试\n" + r.Exception?.Message, null, null, MessageBox.Style.OKAndClose);
               }
           }, TaskContinuationOptions.ExecuteSynchronously);
        }
        #endregion
        #region all

        /// <summary>
        /// Index 0 to 4 into the stage switches, matching VisionTrainType; SetCurrentStage replaces
        /// it when no unfinished plan exists for it.
        /// </summary>
        public static int currentStage = 3; //默认是视功能１　　0,1,2,3,4
        public static int TrainIndex = 0;

        /// <summary>
        /// Remaining training time, loaded by SetUseTime from the current plan and reduced by
        /// Time.deltaTime in Update.
        /// </summary>
        public static float UseTime = 20f;
        public static TreatPlan treatPlan = null;
        public static string treatName = "";
        public static int LastGameScore = 0;
        public static bool IsCheck = false;

        public static bool complate = false;
        /// <summary>
        /// Set to 1 while UseTime counts down, so the finish branch in Update runs once per
        /// countdown instead of every frame at zero.
        /// </summary>
        public static int S = 0;
        public static bool IsOneEnter = false;
        public static bool CurrentPlanIsFinish = false;
        public static string AlertDaysMassage = string.Empty;

        #endregion
        /// <summary>
        /// Projectid is the stage plus one; a trainEyeType of "右眼+左眼" sends Update through the
        /// two-pass flow driven by eyeCompletedStatus.
        /// </summary>
        public class TreatPlan
        {
            //治疗方案id
            public int id;

            //正念训练每次持续时间 （单位:分钟）
            public int DurationTime = 0;

            public int UserId = 0;

            public int Projectid = 0;
            //当前训练方案已经使用时间（保留参数）
            public int treatTime;

            public bool completed = false;

            public int eyeCompletedStatus = 0;

            //训练眼
            public string TrainEyeType = "";

            // 项目名
            public string ProjectName = "";

            public string trainEyeType = "左眼"; //训练眼类型1，右眼，左眼  2，右眼+左眼  3，左眼+右眼
            public string ProjectNameLang = "";
        }

        /// <summary>
        /// 是否已经全部完成了 
        /// 这个方法应该在服务端做
        /// 每次get完plans后，同步更新
        /// </summary>
        /// <returns></returns>
        public static bool IsAllOverBeforeUpdate()
        {
            List<TreatPlan> unfinish_treatPlanLists = treatPlanLists.Where(t => !t.completed).ToList();
            if (unfinish_treatPlanLists.Count == 1)
            {
                if (UseTime > 0)
                {
                    CurrentPlanIsFinish = false;
                    return false;
                }

                var p = unfinish_treatPlanLists[0];

                if (p.trainEyeType == "右眼+左眼") //特殊模式
                {
                    if (p.eyeCompletedStatus == 0)
                    {
                        CurrentPlanIsFinish = false;
                        return false;
                    }
                    else if (p.eyeCompletedStatus == 1)
                    {
                        CurrentPlanIsFinish = false;
                        return false;
                    }
                }
                CurrentPlanIsFinish = true;
                return true;
            }

            if (unfinish_treatPlanLists.Count == 0)
            {
                CurrentPlanIsFinish = true;
                return true;
            }
            else
            {
                CurrentPlanIsFinish = false;
                return false;
            }
        }

        /// <summary>
        /// 是否已经全部完成了 
        /// 服务端每次返回都会同步更新
        /// </summary>
        /// <returns></returns>
        public static bool IsAllOver()
        {
            //检查哪一个多了
            foreach (var p in treatPlanLists)
            {
                if (!p.completed)
                {
                    return false;
                }
            }
            return true;
        }

        public static string GetPlatform()
        {
            return "Win";
        }

        /// <summary>
        /// 设置当前的治疗阶段
        /// 一般每次更新方案后，训练关闭后，登陆时，需要执行。
        /// 让顺序的控制权放在服务器，如果需要做调整，只需要修改获取方式。
        /// </summary>
        public static void SetCurrentStage()
        {
            //如果传过来的阶段当前不是设置好的，那么就自动设置方案的最后一项
            //第一次进来的时候，触发
            if (ExistInTreatPlan(currentStage))
            {
                TrainIndex = GetTrainIndexByTreatmentType(currentStage);
                SetUseTime();
            }
            else
            {

                //第一优先级，视标追踪
                if (ExistInTreatPlan(3))
                {
                    currentStage = 3;
                    TrainIndex = GetTrainIndexByTreatmentType(currentStage);
                    SetUseTime();
                }
                //第二优先级，视敏度
                else if (ExistInTreatPlan(4))
                {
                    currentStage = 4;

                    TrainIndex = GetTrainIndexByTreatmentType(currentStage);
                    SetUseTime();
                }
                //第二优先级，同时视
                else if (ExistInTreatPlan(0))
                {
                    currentStage = 0;

                    TrainIndex = GetTrainIndexByTreatmentType(currentStage);
                    SetUseTime();
                }
                //第二优先级，融像
                else if (ExistInTreatPlan(1))
                {
                    currentStage = 1;

                    TrainIndex = GetTrainIndexByTreatmentType(currentStage);
                    SetUseTime();
                }
                //第三优先级，立体知觉
                else if (ExistInTreatPlan(2))
                {
                    currentStage = 2;

                    TrainIndex = GetTrainIndexByTreatmentType(currentStage);
                    SetUseTime();
                }
            }
        }

        /// <summary>
        /// Only refreshes TrainIndex; UseTime is left untouched.
        /// </summary>
        public void SetCurrentStageOffline()
        {
            TrainIndex = GetTrainIndexByTreatmentType(currentStage);
        }


        /// <summary>
        /// 判断一个参数在不在当前治疗方案中
        /// </summary>
        /// <returns></returns>
        static bool ExistInTreatPlan(int treatmentType)
        {
            //在检查是否是已经完成的训练
            foreach (var p in treatPlanLists)
            {
                // Completed plans are skipped, so a stage whose plan is finished counts as absent.
                if (!p.completed && p.Projectid - 1 == treatmentType)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Maps stages to scene indexes 3→0, 4→1, 0→2, 1→3, 2→4, the same order SetCurrentStage
        /// tries them in; unknown stages give 3.
        /// </summary>
        public static int GetTrainIndexByTreatmentType(int TreatmentType)
        {
            //treatmentType...公用研究所返回的参数略有不同（我们从0开始,他们好像从5开始(训练4:视功能),不同疾病的数据)
            //返回GetScene时的index值
            // point 0 视功能  :20
            // point 1 视功能 :21
            // point 2 视功能 :22
            // point 3 视标追踪训练 :0
            // point 4 视敏度 :1    一般排序
            switch (TreatmentType)
            {
                case 0:
                    return 2;
                case 1:
                    return 3;
                case 2:
                    return 4;
                case 3:
                    return 0;
                case 4:
                    return 1;
                default:
                    return 3;
            }
        }

        /// <summary>
        /// Also stores the match in the static treatPlan; completed plans are not skipped, the
        /// first matching Projectid wins, and treatPlan is left as it was when nothing matches.
        /// </summary>
        public static TreatPlan GetTreatInfoByStage(int Stage)
        {
            //检查哪一个多了
            foreach (var p in treatPlanLists)
            {
                if (p.Projectid - 1 == Stage)
                {
                    treatPlan = p;
                    return p;
                }
            }
            return null;
        }



        /// <summary>
        /// Expects a plan for currentStage in treatPlanLists; an unfinished plan with no time used
        /// starts from its full DurationTime, otherwise treatTime is used, so DurationTime 20 with
        /// treatTime 0 gives 20 and treatTime 7 gives 7.
        /// </summary>
        public static void SetUseTime()
        {
            if (Loading.softWareType == 2 || Loading.softWareType == 3)
            {
                return;
            }

            var treatPlan = GetTreatInfoByStage(currentStage);
            if (treatPlan.treatTime <= 0 && !treatPlan.completed)
            {
                UseTime = treatPlan.DurationTime;
            }
            else
            {
                UseTime = treatPlan.treatTime;
            }
        }

        /// <summary>
        /// The lookup key is the project name with "0" appended; with no plan for the stage the
        /// result is an empty string.
        /// </summary>
        public static string GetSceneType()
        {

            var treatPlan = GetTreatInfoByStage(currentStage);
            if (treatPlan == null)
            {
                return "";
            }
            return TipsController.Text(treatPlan.ProjectName + "0");
        }

        void Awake()
        {
            lastTrainTime = DateTime.Now;
            loginTime = DateTime.Now;
        }

        /// <summary>
        /// Counts down only for software types other than 2 and 3 and only while FilePath.IsPLAY
        /// holds; a UseTime that never rose above 0 leaves S at 0, so nothing fires.
        /// </summary>
        private void Update()
        {
            if (Loading.softWareType == 2 || Loading.softWareType == 3)
            {
                return;
            }

            if (!FilePath.IsPLAY)
            {
                return;
            }
            if (UseTime > 0)
            {
                UseTime -= Time.deltaTime;
                S = 1;
                // Below one second the timer snaps to 0, so 0.98 left becomes 0 and the finish
                // branch runs on the next frame.
                if (UseTime < 1)
                {
                    UseTime = 0;
                }
            }
            else
            {
                if (S == 1)
                {
                    S = 0;
                    UseTime = 0;
                    var p = GetTreatInfoByStage(currentStage);
                    // For a two-eye plan, status 0 ends the right-eye pass and returns to the
                    // preparation screen, status 1 marks the plan 2 and checks completion, and any
                    // other status goes straight to the completion check.
                    if (p.trainEyeType == "右眼+左眼")
                    {
                        if (p.eyeCompletedStatus == 0)
                        {
                            // 右眼结束
                            TipsController.Play("右眼训练已完成");
                            var b = MessageBox.ShowMessageBox("右眼训练已完成，点击确定进入左眼训练！", null, null, MessageBox.Style.None, MessageBox.MessageLavel.None);
                            RightEyeFinish();
                            StartCoroutine(CloseAfterSeconds(b, 3));
                        }
                        else if (p.eyeCompletedStatus == 1) //左眼训练完成
                        {
                            p.eyeCompletedStatus = 2;
                            if (IsAllOverBeforeUpdate())
                            {
                                TipsController.Play("全部训练已完成");
                                var b = MessageBox.ShowMessageBox("全部训练已完成", null, null, MessageBox.Style.OK, MessageBox.MessageLavel.None);
                                OkClickOnAllFinish();
                                StartCoroutine(CloseAfterSeconds(b, 3));
                            }
                            else
                            {
                                TipsController.Play("当前模块训练已完成");
                                var b = MessageBox.ShowMessageBox("当前模块训练已完成，点击“开始训练”进入下一个模块训练！", null, null, MessageBox.Style.OK, MessageBox.MessageLavel.None);
                                OkClickOnCurrentFinish();
                                StartCoroutine(CloseAfterSeconds(b, 3));
                            }

                        }
                        else
                        {
                            Debug.Log("右眼+左眼 已完成");
                            if (IsAllOverBeforeUpdate())
                            {
                                TipsController.Play("全部训练已完成");
                                var b = MessageBox.ShowMessageBox("全部训练已完成", null, null, MessageBox.Style.None, MessageBox.MessageLavel.None);
                                OkClickOnAllFinish();
                                StartCoroutine(CloseAfterSeconds(b, 3));
                            }
                            else
                            {
                                TipsController.Play("当前模块训练已完成");
                                var b = MessageBox.ShowMessageBox("当前模块训练已完成，点击“开始训练”进入下一个模块训练！", null, null, MessageBox.Style.None, MessageBox.MessageLavel.None);
                                OkClickOnCurrentFinish();
                                StartCoroutine(CloseAfterSeconds(b, 3));
                            }
                        }
                    }
                    else
                    {
                        if (IsAllOverBeforeUpdate())
                        {
                            TipsController.Play("全部训练已完成");
                            var b = MessageBox.ShowMessageBox("全部训练已完成", null, null, MessageBox.Style.None, MessageBox.MessageLavel.None);
                            OkClickOnAllFinish();
                            StartCoroutine(CloseAfterSeconds(b, 3));
                        }
                        else
                        {
                            TipsController.Play("当前模块训练已完成");
                            var b = MessageBox.ShowMessageBox("当前模块训练已完成，点击“开始训练”进入下一个模块训练！", null, null, MessageBox.Style.OK, MessageBox.MessageLavel.None);
                            OkClickOnCurrentFinish();
                            StartCoroutine(CloseAfterSeconds(b, 3));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// WaitForSeconds follows scaled time, so a timeScale of 0 holds the box open; a null unit
        /// is skipped.
        /// </summary>
        IEnumerator CloseAfterSeconds(MessageBoxUnit boxUnit, float sec)
        {
            yield return new WaitForSeconds(sec);
            if (boxUnit != null)
            {
                MessageBox.Close(boxUnit);
            }
        }

        /// <summary>
        /// OnQuiteGame is called and then cleared so it runs at most once; toState 2 is the same
        /// target OkClickOnCurrentFinish uses.
        /// </summary>
        public static void OkClickOnAllFinish()
        {
            if (BVController.UI.OnQuiteGame != null)
            {
                BVController.UI.OnQuiteGame();
                BVController.UI.OnQuiteGame = null;
            }
            TipsController.StopPlay();
            BVController.UI.ResetValue();
            MainScene.fromState = 4;
            MainScene.toState = 2;
            SceneManager.mainscene_root.SetActive(true);
        }

        public static void OkClickOnCurrentFinish()
        {
            if (BVController.UI.OnQuiteGame != null)
            {
                BVController.UI.OnQuiteGame();
                BVController.UI.OnQuiteGame = null;
            }
            TipsController.StopPlay();
            BVController.UI.ResetValue();
            MainScene.fromState = 4;
            MainScene.toState = 2;
            SceneManager.mainscene_root.SetActive(true);
        }

        /// <summary>
        /// Same teardown as BackToMain but also sets IsTipsEyeRule before returning to the
        /// preparation screen for the left-eye pass.
        /// </summary>
        public static void RightEyeFinish()
        {
            if (BVController.UI.OnQuiteGame != null)
            {
                BVController.UI.OnQuiteGame();
                BVController.UI.OnQuiteGame = null;
            }
            TipsController.StopPlay();
            BVController.UI.ResetValue();
            MainScene.fromState = 4;
            MainScene.toState = 3; //回到游戏准备界面
            GameParam.IsTipsEyeRule = true;
            SceneManager.mainscene_root.SetActive(true);
        }


        /// <summary>
        /// Same teardown as RightEyeFinish but without setting IsTipsEyeRule.
        /// </summary>
        public static void BackToMain()
        {
            if (BVController.UI.OnQuiteGame != null)
            {
                BVController.UI.OnQuiteGame();
                BVController.UI.OnQuiteGame = null;
            }
            TipsController.StopPlay();
            BVController.UI.ResetValue();
            MainScene.fromState = 4;
            MainScene.toState = 3;
            SceneManager.mainscene_root.SetActive(true);
        }

        /// <summary>
        /// For software type 2 the result is written to the stage's Edata keys and all four
        /// NeedUpdate flags are raised; AdjustSetting clears them one at a time as it parses each
        /// scene.
        /// </summary>
        public static void SetChackResult(string result, string details = "", string lastGaborCheck = "")
        {
            lastCheckResult = result;
            lastCheckDetails = details;
            lastGaborCheckResult = lastGaborCheck;
            IsCheck = true;

            //上报单机数据
            if (Loading.softWareType == 2)
            {
                switch (currentStage)
                {
                    // 第一关同时视
                    case 0:
                        Edata.SetData("checkRecordResults1", result);
                        Edata.SetData("checkRecordDetails1", details);
                        break;
                    case 1:
                        Edata.SetData("checkRecordResults2", result);
                        Edata.SetData("checkRecordDetails2", details);
                        break;
                    case 2:
                        Edata.SetData("checkRecordResults3", result);
                        Edata.SetData("checkRecordDetails3", details);
                        break;
                    case 3:
                        Edata.SetData("checkRecordResults4", result);
                        Edata.SetData("checkRecordDetails4", details);
                        break;
                    case 4:
                        Edata.SetData("checkRecordResults5", result);
                        Edata.SetData("checkRecordDetails5", details);
                        break;
                }

                //进行Game状态时是从json里读取参数，这样可以告知Game模块参数需要更新
                GameParam.NeedUpdate_SimultaneousVision = true;
                GameParam.NeedUpdate_FusionVision = true;
                GameParam.NeedUpdate_Stereopsis = true;
                GameParam.NeedUpdate_Visual = true;
            }
        }

        //用来显示当前界面的Train显示右下角项目名
        public static string CurrentCheckScene()
        {
            string checkSceneNameString = string.Empty;
            if (currentStage == 0) //同时视
            {
                checkSceneNameString = "simultaneousvisioncheck";
            }
            else if (currentStage == 1) //融像
            {
                checkSceneNameString = "fusioncheck";
            }
            else if (currentStage == 2) //立体视
            {
                checkSceneNameString = "stereopsischeck";
            }
            else if (currentStage == 3) // 视标追踪
            {
                checkSceneNameString = "visualchack1";
            }
            else if (currentStage == 4) //视敏度
            {
                checkSceneNameString = "visualchack";
            }

            return checkSceneNameString;
        }

        /// <summary>
        /// For stages 3 and 4 these names match the type strings GetLastCheck writes, while for 0
        /// to 2 they differ from those type strings.
        /// </summary>
        public static string GetCheckSceneType()
        {
            string checkSceneNameString = string.Empty;
            if (currentStage == 0) //同时视
            {
                checkSceneNameString = "SimultaneousVision";
            }
            else if (currentStage == 1) //融像
            {
                checkSceneNameString = "FusionVision";
            }
            else if (currentStage == 2) //立体视
            {
                checkSceneNameString = "Stereopsis";
            }
            else if (currentStage == 3) // 视标追踪
            {
                checkSceneNameString = "VisualFineness";
            }
            else if (currentStage == 4) //视敏度
            {
                checkSceneNameString = "VisualStimulation";
            }

            return checkSceneNameString;
        }


        //切换到检查记录时,如果不是检查记录中的游戏则重置否则不变
        public static bool IsCheckScene(string sceneName)
        {
            if (sceneName == "simultaneousvisioncheck")
            {
                return true;
            }
            else if (sceneName == "fusioncheck")
            {
                return true;
            }
            else if (sceneName == "stereopsischeck")
            {
                return true;
            }
            else if (sceneName == "visualchack1")
            {
                return true;
            }
            else if (sceneName == "visualchack")
            {
                return true;
            }
            return false;
        }
    }
}
