/*
 * Static coroutines and helpers that call a backend through HTTPAPI and keep the results in static
 * fields for the rest of the app. Each fetch reads HTTPAPI.RESULT or ERROR_STATE after its request
 * finishes, decodes it to a Hashtable, and copies values into GameParam, Loading and TreatManager,
 * with State_ fields going from 1 (in progress) to 2 or 3. BaseConfig also rebuilds the scene
 * dictionaries that GetSceneInfo later searches by TreatManager.currentStage. After a session,
 * UpRecord posts a game or check record and changes the NeedCheck and NeedUpdate flags that
 * NeedCallCheck and NeedUpdateAdjustData read. ResetParam sets those flags back to their initial
 * values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using UnityEngine;
using UnityEngine.UI;
using JALLERO.Stero;
using EyeYogaV2.Engine;
using EyeYogaV2.Data;

/// <summary>
/// Every member is static, so the fields here act as one shared store. Two coroutines that write
/// the same field overwrite each other's results.
/// </summary>
public class BLL
{
    /// <summary>
    /// Set to 2 by TreatParam.
    /// </summary>
    public static int state;//引导页状态;
    public static Text text;//状态文字;

    /// <summary>
    /// Shared result slot for checkVersion, checkDeviceBind and validateDevice. Callers must read
    /// it after the coroutine ends. It holds either response text or the offline marker "断网状态".
    /// </summary>
    public static string Data;

    public static bool IsUp = false;//是否上传过数据
    #region BaseConfig
    public static byte[] userface;//头像;
    /// <summary>
    /// 用户头像状态
    /// </summary>
    public static int State_UserFace = -1;
    /// <summary>
    /// 基础配置状态 
    /// -1： 未获取
    /// 1：获取中
    /// 2：成功
    /// 3：失败
    /// </summary>
    public static int State_BaseConfig = -1;
    #endregion
    #region CaseInfo
    /// <summary>
    /// Decoded baseConfig response, or the ApiDefaultJson default when decoding throws.
    /// updateGameParam reads its keys.
    /// </summary>
    public static Hashtable baseConfig;
    /// <summary>
    /// 1 while CaseInfo is fetching and 2 once its ratio and fuse values are applied.
    /// </summary>
    public static int State_CaseInfo = -1;
    public static Hashtable userInfo;
    #endregion
    #region TreatPlan
    /// <summary>
    /// Whole decoded caseInfo response; CaseInfo reads only its "content" table.
    /// </summary>
    public static Hashtable caseInfo;
    /// <summary>
    /// 1 while TreatPlanByUser runs and 2 after TreatManager.treatPlanLists is rebuilt.
    /// </summary>
    public static int State_TreatPlan = -1;
    public static Hashtable treatPlan;

    public static int State_GetGameRecordChart = -1;
    public static Hashtable GameRecordChart;

    /// <summary>
    /// Built by TreatPlan. ResetTreat dereferences it, so TreatPlan must have succeeded first.
    /// </summary>
    public static Treat treat;

    /// <summary>
    /// scene0 to scene4 map sceneName to SceneInfo for one TreatmentType each. GetSceneInfo picks
    /// them by TreatManager.currentStage 0 to 4: SimultaneousVision, FusionVision, Stereopsis,
    /// VisualFineness, VisualStimulation.
    /// </summary>
    public static Dictionary<string, SceneInfo> scene0 = new Dictionary<string, SceneInfo>();
    public static Dictionary<string, SceneInfo> scene1 = new Dictionary<string, SceneInfo>();
    public static Dictionary<string, SceneInfo> scene2 = new Dictionary<string, SceneInfo>();
    public static Dictionary<string, SceneInfo> scene3 = new Dictionary<string, SceneInfo>();
    public static Dictionary<string, SceneInfo> scene4 = new Dictionary<string, SceneInfo>();
    /// <summary>
    /// Filled only when Loading.softWareType is 3, through loadSceneCheck. GetSceneInfo then uses
    /// it for every stage.
    /// </summary>
    public static Dictionary<string, SceneInfo> sceneC = new Dictionary<string, SceneInfo>();
    #endregion

    /// <summary>
    /// 校验版本(通过蓝牙通讯返回的名字来区分版本)
    /// </summary>
    /// <returns></returns>
    public static IEnumerator checkVersion()
    {
        yield return HTTPAPI.GET("checkVersion", ApiDefaultJson.checkVersion, false);
        // Stores the response's "data" field in Data. HTTPAPI.ERROR_STATE is not checked here,
        // unlike CheckVersion.
        Data = (JSON.jsonDecode(HTTPAPI.RESULT) as Hashtable)["data"].ToString();
    }

    public static IEnumerator checkDeviceBind()
    {
        // Once activation info has loaded, later calls return without a request.
        if (Loading.IsLoadActiveInfo)
        {
            yield break;
        }
        yield return HTTPAPI.GET("getHospitalByDevice", null, true);
        // ERROR_STATE 1 is treated as offline. Loading is left untouched and IsLoadActiveInfo
        // stays false, so the next call retries.
        if (HTTPAPI.ERROR_STATE == 1)
        {
            Data = "断网状态";
        }
        else
        {
            Hashtable hash = JSON.jsonDecode(HTTPAPI.RESULT) as Hashtable;
            // A missing "data" or "expire" key becomes an empty string rather than null.
            Loading.ActiveInfo = hash["data"] == null ? string.Empty : hash["data"].ToString();
            Loading.ExpireInfo = hash["expire"] == null ? string.Empty : hash["expire"].ToString();
            Loading.IsLoadActiveInfo = true;
        }
    }

    public static IEnumerator validateDevice()
    {
        yield return HTTPAPI.GET("validateDevice", null, true);
        if (HTTPAPI.ERROR_STATE == 1)
        {
            Data = "断网状态";
        }
        else
        {
            // Keeps the raw response text instead of a decoded field, so callers parse Data
            // themselves.
            Data = HTTPAPI.RESULT;
        }
    }

    public static IEnumerator putDeviceInfo()
    {
        // Sends the device id and current screen size. The response is not read.
        Hashtable hot = new Hashtable
        {
            { "device", SystemInfo.deviceUniqueIdentifier },
            { "screenWidth", Screen.width },
            { "screenHeight", Screen.height}
        };
        yield return HTTPAPI.PUT("deviceInfo", JSON.jsonEncode(hot), null, true);
    }

    public static IEnumerator postClientLog()
    {
        // The key names are sent as JSON field names, so they must stay exactly as written.
        // loginIp is the fixed loopback text and platform comes from PlatformInfo.
        Hashtable hot = new Hashtable
        {
            { "userId", AccountInfo.id },
            { "loginIp", "127.0.0.1" },
            { "platform", PlatformInfo() },
            { "systenInfo", SystemInfo.deviceName }
        };

        yield return HTTPAPI.POST("clientLog", JSON.jsonEncode(hot), null, true);
    }

    /// <summary>
    /// 获取基础配置
    /// </summary>
    /// <returns></returns>
    public static IEnumerator BaseConfig()
    {
        // Cleared first so code polling baseConfigReady waits until this request is finished and
        // GameParam is updated.
        baseConfigReady = false;
        State_BaseConfig = 1;
        // Software types 2 and 3 read their config from the "lp/baseConfig" endpoint instead.
        if (Loading.softWareType == 2 || Loading.softWareType == 3)
        {
            yield return HTTPAPI.GET("lp/baseConfig", null, true);
        }
        else
        {
            yield return HTTPAPI.GET("baseConfig", null, true);
        }
        // Only a thrown decode error falls back to the built-in default config. That case sets
        // State_BaseConfig to 3 rather than 2.
        try
        {
            baseConfig = JSON.jsonDecode(HTTPAPI.RESULT) as Hashtable;
            State_BaseConfig = 2;
        }
        catch (Exception)
        {
            Debug.Log("json 解析失败 [baseConfig] 使用默认数据");
            baseConfig = JSON.jsonDecode(ApiDefaultJson.baseConfig) as Hashtable;
            State_BaseConfig = 3;
        }
        // Order matters: updateGameParam reads baseConfig. updateSceneInfoList reads
        // Loading.softWareType and the version flags as they are now, so they should already be
        // set.
        baseConfigReady = true;
        updateGameParam();
        updateSceneInfoList();
    }
    //获取根据用户的治疗方案进度
    public static IEnumerator TreatPlanByUser()
    {
        State_TreatPlan = 1;
        // Software type 2 uses the built-in plan JSON and makes no request.
        if (Loading.softWareType == 2)
        {
            treatPlan = JSON.jsonDecode(ApiDefaultJson.treatPlanByUser) as Hashtable;
        }
        else
        {
            yield return HTTPAPI.GET("treatPlanByUser", null, true);
            treatPlan = JSON.jsonDecode(HTTPAPI.RESULT) as Hashtable;
        }
        string msg = treatPlan["msg"].ToString();
        string code = treatPlan["code"].ToString();
        // A null "content" makes updateTreatPlanList return early, so the previous plan list stays
        // in place.
        updateTreatPlanList(treatPlan["content"] as ArrayList);
        State_TreatPlan = 2;
    }

    /// <summary>
    /// 客户诊例信息
    /// </summary>
    /// <returns></returns>
    public static IEnumerator CaseInfo()
    {
        State_CaseInfo = 1;
        yield return HTTPAPI.GET("caseInfo?userId=" + AccountInfo.id, null, true);
        caseInfo = JSON.jsonDecode(HTTPAPI.RESULT) as Hashtable;
        // A missing response or "content" table becomes an empty table. Each ratio check below is
        // then skipped and GameParam keeps its earlier values.
        Hashtable hash = caseInfo?["content"] as Hashtable ?? new Hashtable();

        if (hash["ratio1"] != null)
        {
            // Values must be integer text; int.Parse throws on "1.5". The coroutine then stops
            // with State_CaseInfo still 1.
            GameParam.bl_SanKai = int.Parse(hash["ratio1"].ToString());
        }
        if (hash["ratio2"] != null)
        {
            GameParam.bl_JiHe = int.Parse(hash["ratio2"].ToString());
        }
        if (hash["fuseType"] != null)
        {
            GameParam.fuseType = int.Parse(hash["fuseType"].ToString());
        }

        State_CaseInfo = 2;
    }

    /// <summary>
    /// 上传本次治疗项目包括游戏记录情况(客户治疗时记录)
    /// </summary>
    /// <returns></returns>
    public static IEnumerator UpdateTreatPlan()
    {
        // Looks up the plan entry for the stage being trained. The changes below are made to this
        // same object, so the next call sees them.
        TreatManager.TreatPlan info = TreatManager.GetTreatInfoByStage(TreatManager.currentStage);

        // The default body reports the time used with completed false. It is sent unchanged while
        // TreatManager.UseTime is still above zero.
        Hashtable hot = new Hashtable
        {
            {"projectId",info.Projectid },
            {"treatTime",TreatManager.UseTime },
            {"completed",false},
            { "eyeCompletedStatus", info.eyeCompletedStatus}
        };
        // Zero or negative UseTime means the stage's time is used up, so completion is decided
        // here.
        if (TreatManager.UseTime <= 0)
        {
            // Two-eye plans finish in two passes. Status 0 becomes 1 with completed false; status
            // 1 or 2 becomes 2 with completed true. Example: the first finished session sends (1,
            // false), the second sends (2, true).
            if (info.trainEyeType == "右眼+左眼")
            {
                if (info.eyeCompletedStatus == 0)
                {
                    hot["completed"] = false;
                    hot["eyeCompletedStatus"] = 1;
                    info.eyeCompletedStatus = 1;
                }
                else if (info.eyeCompletedStatus == 1)
                {
                    hot["completed"] = true;
                    hot["eyeCompletedStatus"] = 2;
                    info.eyeCompletedStatus = 2;
                }
                else if (info.eyeCompletedStatus == 2)
                {
                    hot["completed"] = true;
                    hot["eyeCompletedStatus"] = 2;
                    info.eyeCompletedStatus = 2;
                }
            }
            else
            {
                // Any other eye setting completes in one pass and reports eye status 0.
                // info.eyeCompletedStatus is left unchanged.
                hot["completed"] = true;
                hot["eyeCompletedStatus"] = 0;
            }
        }
        string body = JSON.jsonEncode(hot);
        yield return HTTPAPI.POST("newUpdateTreatInfo", body, null, true);
    }

    /// <summary>
    /// 上传游戏记录
    /// </summary>
    public static IEnumerator UpGameRecord()
    {
        // Times are local time in yyyy-MM-dd HH:mm:ss. The session start comes from
        // TreatManager.lastTrainTime, and gameId, accuracy and gameDate are sent as "0".
        Hashtable hot = new Hashtable
        {
            { "userId", AccountInfo.id },
            { "gameId", "0" },
            { "loginTime", TreatManager.lastTrainTime.ToString(@"yyyy-MM-dd HH:mm:ss") },
            { "logoutTime", DateTime.Now.ToString(@"yyyy-MM-dd HH:mm:ss") },
            { "gameMode",Edata.GetData("3DMode", "0") },
            { "score", TreatManager.LastGameScore.ToString() },
            { "accuracy", "0" },
            { "type", SceneManager.lastSceneInfo.treatmentType.ToString() },
            { "gameName", SceneManager.lastSceneInfo.serverName },
            { "gameDate", "0" },
            { "id",TreatManager.gameRecordId}
        };
        string body = JSON.jsonEncode(hot);
        yield return HTTPAPI.POST("gameRecord2023", body, null, true);
    }
    /// <summary>
    /// 上传检查记录
    /// </summary>
    /// <returns></returns>
    public static IEnumerator UpCheckRecord()
    {
        // Same check payload as UpCheckRecordAdmin, but under the patient's AccountInfo.id. The
        // start time comes from TreatManager.loginTime, not lastTrainTime.
        Hashtable hot = new Hashtable
        {
            { "checkMode", Edata.GetData("3DMode", "0") },
            { "checkName", SceneManager.lastSceneInfo.serverName },
            { "type", SceneManager.lastSceneInfo.treatmentType.ToString() },
            { "userId", AccountInfo.id },
            { "checkResult", TreatManager.lastCheckResult },
            { "loginTime", TreatManager.loginTime.ToString(@"yyyy-MM-dd HH:mm:ss") },
            { "logoutTime", DateTime.Now.ToString(@"yyyy-MM-dd HH:mm:ss") },
            { "details", TreatManager.lastCheckDetails },
            { "remark", TreatManager.lastGaborCheckResult},//Gabor检查结果
            { "screenWidth", Screen.width },
            { "screenHeight", Screen.height },
            { "device", SystemInfo.deviceUniqueIdentifier },
            { "id",TreatManager.gameRecordId}

        };
        string body = JSON.jsonEncode(hot);
        yield return HTTPAPI.POST("checkRecord2023", body, null, true);
    }


    //存储方式：1后台账号，2唯一账号登录的设备编号，3客户账号
    public static IEnumerator UpCheckRecordAdmin(SceneInfo info = null)
    {
        // With no argument, the scene that just ended is recorded.
        if (info == null)
        {
            info = SceneManager.lastSceneInfo;
        }
        // userId is TreatManager.admin_acc rather than AccountInfo.id. The body is posted to
        // "checkRecordAdmin".
        Hashtable hot = new Hashtable
        {
            { "checkMode", Edata.GetData("3DMode", "0") },
            { "checkName", info.serverName},
            { "type", info.treatmentType.ToString() },
            { "userId", TreatManager.admin_acc },//后台账号
            { "checkResult", TreatManager.lastCheckResult },
            { "loginTime", TreatManager.loginTime.ToString(@"yyyy-MM-dd HH:mm:ss") },
            { "logoutTime", DateTime.Now.ToString(@"yyyy-MM-dd HH:mm:ss") },
            { "details", TreatManager.lastCheckDetails },
            { "remark", TreatManager.lastGaborCheckResult},//Gabor检查结果
            { "screenWidth", Screen.width },
            { "screenHeight", Screen.height },
            { "device", SystemInfo.deviceUniqueIdentifier },
            { "id",TreatManager.gameRecordId}

        };
        string body = JSON.jsonEncode(hot);
        yield return HTTPAPI.POST("checkRecordAdmin", body, null, true);
    }
    /// <summary>
    /// 游戏结束后上传游戏记录
    /// </summary>
    /// <returns></returns>
    public static IEnumerator UpRecord()
    {

        // Only Train and Check scenes upload anything; other scene types return with nothing sent.
        if (SceneManager.lastSceneInfo.sceneType == SceneType.Train)
        {
            //游戏记录
            yield return UpGameRecord();
        }
        if (SceneManager.lastSceneInfo.sceneType == SceneType.Check)
        {
            //检查记录
            SetCallCheckYes(SceneManager.lastSceneInfo.sceneName);
            SetSetAdjustDataNo(SceneManager.lastSceneInfo.sceneName);
            yield return UpCheckRecord();
        }
    }

    public static IEnumerator CheckVersion()
    {
        // These branches fall back to SetDeviceNormal: offline, an empty "{}" response, empty
        // data, and any code other than "10000".
        yield return HTTPAPI.GET("checkVersion", ApiDefaultJson.checkVersion, false);
        if (HTTPAPI.ERROR_STATE == 1)
        {
            SetDeviceNormal();
            yield break;
        }

        if (HTTPAPI.RESULT == "{}")
        {
            SetDeviceNormal();
            yield break;
        }

        Hashtable hash = JSON.jsonDecode(HTTPAPI.RESULT) as Hashtable;
        // "10000" is the success code here, as in TreatPlan.
        if (hash["code"].ToString() == "10000")
        {
            Loading.name_version = hash["data"]?.ToString();
            if (hash["data"] == null || Loading.name_version == "")
            {
                SetDeviceNormal();
            }
            else if (Loading.name_version == "BV-1" || Loading.name_version == "BV-2" || Loading.name_version == "BV-3" ||
                Loading.name_version == "BV-1A" || Loading.name_version == "BV-2A" || Loading.name_version == "BV-3A")
            {
                Loading.softWareType = 1;
                Loading.IsActiveEquip = true;
            }
            else if (Loading.name_version == "BV-1B" || Loading.name_version == "BV-2B" || Loading.name_version == "BV-3B" || Loading.name_version == "BV-2B-DIS")
            {
                Loading.softWareType = 2;
                Loading.IsActiveEquip = true;
            }
            else
            {
                Loading.softWareType = 1;
                Loading.IsActiveEquip = false;
            }
        }
        else
        {
            MessageBox.ShowMessageBox(hash["msg"].ToString(), null, null, MessageBox.Style.OK, MessageBox.MessageLavel.None);
            SetDeviceNormal();
        }
    }

    /// <summary>
    /// Fallback identity used whenever the version can't be determined: name "BV-1", software type
    /// 1, device not active.
    /// </summary>
    private static void SetDeviceNormal()
    {
        Loading.name_version = "BV-1";
        Loading.softWareType = 1;
        Loading.IsActiveEquip = false;
    }

    #region 3.3.1
    /// <summary>
    /// 客户治疗方案
    /// </summary>
    /// <returns></returns>
    public static IEnumerator TreatPlan()
    {
        // text must be assigned before this runs, because it shows progress and errors.
        text.text = "正在加载训练方案";
        yield return HTTPAPI.GET("treatplan", null, true);

        Hashtable hash = JSON.jsonDecode(HTTPAPI.RESULT) as Hashtable;

        // On any code other than "10000" the user sees the server message and treat keeps its
        // previous value.
        if (hash["code"].ToString() != "10000")
        {
            MessageBox.ShowMessageBox(hash["msg"].ToString(), null, null, MessageBox.Style.OKAndClose, MessageBox.MessageLavel.None);
            text.text = "加载训练方案异常";
            yield break;
        }

        // Replaces treat as a whole with the top-level id, state and curr. Every field must be
        // numeric text or Parse throws.
        treat = new Treat
        {
            id = int.Parse(hash["id"].ToString()),
            state = int.Parse(hash["state"].ToString()),
            curr = int.Parse(hash["curr"].ToString()),
            list = new List<TreatNode>()
        };

        ArrayList list = hash["treatplan"] as ArrayList;
        // Each node keeps its full duration (time) and remaining or current time (time_curr), both
        // parsed as floats.
        for (int i = 0; i < list.Count; i++)
        {
            Hashtable hash2 = list[i] as Hashtable;
            TreatNode node = new TreatNode
            {
                id = int.Parse(hash2["id"].ToString()),
                state = int.Parse(hash2["state"].ToString()),
                time = float.Parse(hash2["time"].ToString()),
                time_curr = float.Parse(hash2["time_curr"].ToString())
            };
            treat.list.Add(node);
        }

        text.text = string.Empty;
    }
    #endregion

    /// <summary>
    /// 治疗参数
    /// </summary>
    /// <returns></returns>
    public static IEnumerator TreatParam()
    {
        // Makes no request; it only marks state 2 and yields one frame so callers can chain it
        // like the others.
        state = 2;
        yield return null;
    }

    /// <summary>
    /// 用户头像
    /// </summary>
    public static void UserFace()
    {
        try
        {
            State_UserFace = 1;
            // WebClient.DownloadData is synchronous, so the caller waits until the image is
            // downloaded or fails.
            userface = new WebClient().DownloadData(AccountInfo.ImageUrl);
            State_UserFace = 2;
        }
        catch (Exception e)
        {
            Debug.LogError(e);
            State_UserFace = 3;
        }
    }

    #region 数据更新部分

    public static bool baseConfigReady = false;
    /// <summary>
    /// Copies server config into GameParam. The Convert calls turn a missing key into 0 or false.
    /// The Parse calls need the key present with parseable text, or they throw.
    /// </summary>
    public static void updateGameParam()
    {
        Hashtable hashtable = baseConfig;
        GameParam.residueDays = Convert.ToSingle(hashtable["residueDays"]);
        GameParam.colorIntensity = Convert.ToSingle(hashtable["colorIntensity"]);//设置配色

        GameParam.sameTimeVal = Convert.ToSingle(hashtable["sameTimeVal"]);
        GameParam.fusionVisualSet = Convert.ToSingle(hashtable["fusionVisualSet"]);
        GameParam.fusionOpticDispersion = Convert.ToSingle(hashtable["fusionOpticDispersion"]);
        GameParam.stereopsis = Convert.ToSingle(hashtable["stereopsis"]);
        GameParam.treatCount = Convert.ToInt32(hashtable["treatCount"]);
        GameParam.loginNumber = Convert.ToInt32(hashtable["loginNumber"]);
        GameParam.onlineInspectionCycle = Convert.ToInt32(hashtable["onlineInspectionCycle"]);
        GameParam.forcedTerminationGame = Convert.ToBoolean(hashtable["forcedTerminationGame"]);
        GameParam.visionValue = Convert.ToSingle(hashtable["visionValue"]);
        GameParam.jh_training_initial_value = float.Parse(hashtable["jh_training_initial_value"].ToString());
        GameParam.sk_training_initial_value = float.Parse(hashtable["sk_training_initial_value"].ToString());
        GameParam.enableLog = int.Parse(hashtable["enableLog"].ToString());
        GameParam.video_bg_gray = float.Parse(hashtable["video_bg_gray"].ToString());
        GameParam.presentation_mode = int.Parse(hashtable["presentation_mode"].ToString());

        // A missing "updateClient" defaults to "0".
        if (hashtable["updateClient"] == null)
        {
            GameParam.updateClient = "0";
        }
        else
        {
            GameParam.updateClient = hashtable["updateClient"].ToString();
        }
        // The stereo band alpha follows the configured colour intensity.
        SteroController.bandAlpha = GameParam.colorIntensity;
    }

    /// <summary>
    /// IsV2GameSet 是否是精简版数据展示
    /// IsALBVersion 是否是特定版本展示
    /// </summary>
    public static void updateSceneInfoList()
    {
        // All six dictionaries are emptied first, so scenes left over from an earlier software
        // type or version flag don't remain.
        scene0.Clear();
        scene1.Clear();
        scene2.Clear();
        scene3.Clear();
        scene4.Clear();
        ///checkmode 3
        sceneC.Clear();

        //读取json字符串，并且解析获取场景中的信息
        Hashtable hashTable = ApiDefaultJson.scene;
        #region 额外场景

        // Every scene list comes from the built-in ApiDefaultJson.scene table, not from the
        // server's baseConfig.
        ArrayList scene_check = ApiDefaultJson.scene["sceneCheck"] as ArrayList;
        ArrayList scene_head = ApiDefaultJson.scene["scene_head"] as ArrayList;

        //#设置遮色器-->同时视判断
        ArrayList scene_tss = ApiDefaultJson.scene["scene_tss"] as ArrayList;
        //#显示头部-->融合视训练
        ArrayList scene_rhs = ApiDefaultJson.scene["scene_rhs"] as ArrayList;
        //#设置同色背景-->立体视训练
        ArrayList scene_lts = ApiDefaultJson.scene["scene_lts"] as ArrayList;
        //#同色背景-->视细检查
        ArrayList scene_sjjx = ApiDefaultJson.scene["scene_sjjx"] as ArrayList;
        //#Gaber背景配色-->视刺激训练
        ArrayList scene_sjcj = ApiDefaultJson.scene["scene_sjcj"] as ArrayList;

        //#视功能场景
        ArrayList scene_02 = ApiDefaultJson.scene["scene_02"] as ArrayList;
        ArrayList scene_03 = ApiDefaultJson.scene["scene_03"] as ArrayList;
        ArrayList scene_04 = ApiDefaultJson.scene["scene_04"] as ArrayList;
        #endregion
        //# # 场景数据测试变量
        ArrayList scene_t = hashTable["scene_t"] as ArrayList;

        //#控制精简版加载的场景是哪种场景
        if (Loading.softWareType == 3)
        {
            loadSceneCheck(scene_check);
            return;
        }

        // The head scenes are loaded first unless this is the ALB version. Because loadSceneList
        // keeps the first entry per sceneName, earlier lists win on duplicates.
        if (!Loading.IsALBVersion)
        {
            loadSceneList(scene_head);
        }

        //#场景是设置同时色背景-->视细检查 #场景是同色背景-->前庭訓練 #场景是设置同色背景-->空间立体视
        if (Loading.IsV2GameSet)
        {
            //精简版中的立体视训练场景是设置同色背景
            loadSceneList(scene_tss);
            loadSceneList(scene_rhs);
            loadSceneList(scene_lts);
            loadSceneList(scene_sjjx);
            loadSceneList(scene_sjcj);
        }
        else
        {
            loadSceneList(scene_tss);
            loadSceneList(scene_rhs);
            loadSceneList(scene_lts);
            loadSceneList(scene_sjjx);
            loadSceneList(scene_sjcj);

            loadSceneList(scene_02);
            loadSceneList(scene_03);
            loadSceneList(scene_04);

        }

    }

    /// <summary>
    /// Turns each JSON scene entry into one SceneInfo per listed treatment type and files it in
    /// that type's dictionary.
    /// </summary>
    static void loadSceneList(ArrayList list)
    {
        foreach (var item in list)
        {
            Hashtable hash = item as Hashtable;
            SceneInfo info = new SceneInfo();
            info.sceneName = hash["sceneName"].ToString();
            info.sceneSCName = hash["sceneSCName"].ToString();
            // sceneType and each treatmentType entry are integers cast to the enums.
            // "treatmentType" must be an array here, unlike in loadSceneCheck.
            info.sceneType = (SceneType)int.Parse(hash["sceneType"].ToString());

            //读取数据库中的治疗方式
            ArrayList treats = hash["treatmentType"] as ArrayList;
            info.treatmentTypes = new List<TreatmentType>();
            foreach (var j in treats)
            {
                TreatmentType type = (TreatmentType)int.Parse(j.ToString());
                info.treatmentTypes.Add(type);
            }

            #region 场景名增加读取校验
            //应对旧SQL数据库场景名缺少校验的情况:
            if (hash["sceneEnName"] != null)
            {
                info.sceneEnName = hash["sceneEnName"].ToString();
            }
            else
            {
                info.sceneEnName = info.sceneName;//场景的预设英文名等于场景的真实英文名
            }

            if (hash["prefabName"] != null)
            {
                info.prefabName = hash["prefabName"].ToString();
            }
            else
            {
                info.prefabName = info.sceneName;
            }


            if (hash["serverName"] != null)
            {
                info.serverName = hash["serverName"].ToString();
            }
            else
            {
                info.serverName = info.sceneName;
            }

            if (hash["iconName"] != null)
            {
                info.iconName = hash["iconName"].ToString();
            }
            else
            {
                info.iconName = info.sceneName;
            }

            // bool.Parse accepts "True" or "false" in any case and throws on other text. A missing
            // key means no joystick support.
            if (hash["IsSupportJoySticks"] != null)
            {
                if (bool.Parse(hash["IsSupportJoySticks"].ToString()))
                {
                    info.IsSupportJoySticks = true;
                }
                else
                {
                    info.IsSupportJoySticks = false;
                }
            }
            else
            {
                info.IsSupportJoySticks = false;
            }
            #endregion

            //是module下有多个治疗方式的场景.创建不同治疗方式的实例存储不同的场景
            foreach (var i in info.treatmentTypes)
            {
                SceneInfo newInfo = new SceneInfo();
                newInfo.sceneName = info.sceneName;
                newInfo.sceneSCName = info.sceneSCName;
                newInfo.sceneEnName = info.sceneEnName;
                newInfo.sceneType = info.sceneType;
                newInfo.prefabName = info.prefabName;
                newInfo.serverName = info.serverName;
                newInfo.iconName = info.iconName;
                newInfo.IsSupportJoySticks = info.IsSupportJoySticks;

                newInfo.treatmentType = i;

                //将读取到的场景名归类,添加到对应治疗方式的字典
                switch (newInfo.treatmentType)
                {
                    case TreatmentType.SimultaneousVision:
                        // A sceneName already in the dictionary is skipped, so the first list
                        // loaded keeps the entry. Treatment types outside these five cases are not
                        // stored.
                        if (!scene0.ContainsKey(newInfo.sceneName))
                        {
                            scene0.Add(newInfo.sceneName, newInfo);
                        }
                        break;
                    case TreatmentType.FusionVision:
                        if (!scene1.ContainsKey(newInfo.sceneName))
                        {
                            scene1.Add(newInfo.sceneName, newInfo);
                        }
                        break;
                    case TreatmentType.Stereopsis:
                        if (!scene2.ContainsKey(newInfo.sceneName))
                        {
                            scene2.Add(newInfo.sceneName, newInfo);
                        }
                        break;
                    case TreatmentType.VisualFineness:
                        if (!scene3.ContainsKey(newInfo.sceneName))
                        {
                            scene3.Add(newInfo.sceneName, newInfo);
                        }
                        break;
                    case TreatmentType.VisualStimulation:
                        if (!scene4.ContainsKey(newInfo.sceneName))
                        {
                            scene4.Add(newInfo.sceneName, newInfo);
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Check-mode variant: treatmentType is a single integer and everything goes into sceneC.
    /// Dictionary.Add throws if two entries share a sceneName.
    /// </summary>
    static void loadSceneCheck(ArrayList list)
    {
        foreach (var item in list)
        {
            Hashtable hash = item as Hashtable;
            SceneInfo info = new SceneInfo();
            info.sceneName = hash["sceneName"].ToString();
            info.sceneSCName = hash["sceneSCName"].ToString();
            info.sceneType = (SceneType)int.Parse(hash["sceneType"].ToString());
            info.treatmentType = (TreatmentType)int.Parse(hash["treatmentType"].ToString());

            #region 场景名增加读取校验
            if (hash["sceneEnName"] != null)
            {
                info.sceneEnName = hash["sceneEnName"].ToString();
            }
            else
            {
                info.sceneEnName = info.sceneName;
            }

            if (hash["prefabName"] != null)
            {
                info.prefabName = hash["prefabName"].ToString();
            }
            else
            {
                info.prefabName = info.sceneName;
            }


            if (hash["serverName"] != null)
            {
                info.serverName = hash["serverName"].ToString();
            }
            else
            {
                info.serverName = info.sceneName;
            }

            if (hash["iconName"] != null)
            {
                info.iconName = hash["iconName"].ToString();
            }
            else
            {
                info.iconName = info.sceneName;
            }

            if (hash["IsSupportJoySticks"] != null)
            {
                if (bool.Parse(hash["IsSupportJoySticks"].ToString()))
                {
                    info.IsSupportJoySticks = true;
                }
                else
                {
                    info.IsSupportJoySticks = false;
                }
            }
            else
            {
                info.IsSupportJoySticks = false;
            }
            #endregion


            // Unlike loadSceneList, no ContainsKey check comes before this Add.
            sceneC.Add(info.sceneName, info);
        }
    }

    public static void updateTreatPlanList(ArrayList array)
    {
        // A null array leaves the current plan list as it is.
        if (array != null)
        {
            TreatManager.treatPlanLists.Clear();
        }
        else
        {
            return;
        }

        // Five slots indexed by Projectid - 1 put the plans in project-id order. Example: server
        // order 3, 1, 2 gives the list 1, 2, 3. An id outside 1 to 5 throws
        // IndexOutOfRangeException, and a repeated id keeps the last entry.
        TreatManager.TreatPlan[] treatPlans = new TreatManager.TreatPlan[5];

        foreach (Hashtable hash in array)
        {
            TreatManager.TreatPlan _info = new TreatManager.TreatPlan();//当前循环使用的，引用解析后的属性
            Hashtable hashTable = (hash["project"] as Hashtable); //项目

            // 解析治疗计划，360-360-360-120
            _info.id = int.Parse(hash["id"].ToString());//当前治疗方案的id
            _info.DurationTime = int.Parse(hash["durationTime"].ToString());//每个方案持续时间
            _info.TrainEyeType = hash["trainEyeType"].ToString();//方案用眼设置
            _info.UserId = int.Parse(hash["userId"].ToString());

            //治疗项目的序号来自后台数据库确定的序号
            _info.Projectid = int.Parse(hashTable["id"].ToString());
            _info.ProjectName = hashTable["projectName"].ToString();
            // The localized name is the TipsController text for ProjectName plus "0".
            // updateTreatPlanListLang recomputes it the same way.
            _info.ProjectNameLang = TipsController.Text(_info.ProjectName + "0");

            _info.treatTime = int.Parse(hash["treatTime"].ToString());
            _info.trainEyeType = hash["trainEyeType"].ToString();
            // The decoded "completed" value must be a boxed bool; this cast throws on a string or
            // number.
            _info.completed = (bool)(hash["completed"]);
            _info.eyeCompletedStatus = int.Parse(hash["eyeCompletedStatus"].ToString());

            treatPlans[_info.Projectid - 1] = _info;
        }

        // 按顺序添加到治疗列表使用的Stage集合里
        TreatManager.treatPlanLists.Clear();
        // Empty slots are skipped, so missing project ids don't leave gaps in the list.
        foreach (var temp in treatPlans)
        {
            if (temp != null)
                TreatManager.treatPlanLists.Add(temp);
        }
    }
    /// <summary>
    /// Puts every node back to not started with its full time remaining, and the plan back to index
    /// 0.
    /// </summary>
    public static void ResetTreat()
    {
        //状态归0
        treat.curr = 0;
        treat.state = 0;
        foreach (var item in treat.list)
        {
            item.state = 0;
            item.time_curr = item.time;
        }
    }

    #endregion 

    /// <summary>
    /// 检查的场景是否需要访问后台数据库检查结果
    /// </summary>
    /// <returns></returns>
    public static bool NeedCallCheck()
    {

        // Maps the current check type to its flag. VisualFineness and VisualStimulation share one
        // flag, and any other type returns true.
        string type = TreatManager.GetCheckSceneType();

        if (type == "SimultaneousVision")
        {
            return GameParam.NeedCheck_SimultaneousVision;
        }
        else if (type == "FusionVision")
        {
            return GameParam.NeedCheck_FusionVision;
        }
        else if (type == "Stereopsis")
        {
            return GameParam.NeedCheck_Stereopsis;
        }
        else if (type == "VisualFineness" || type == "VisualStimulation")
        {
            return GameParam.NeedCheck_Visual;
        }
        return true;
    }

    public static bool NeedUpdateAdjustData()
    {
        // The first call creates the adjustment data and returns true, whatever the scene type.
        if (GameParam.data == null)
        {
            GameParam.data = new TreatManager.AdjuectData();
            return true;
        }
        // Same type mapping as NeedCallCheck, read from the NeedUpdate flags instead.
        string type = TreatManager.GetCheckSceneType();

        if (type == "SimultaneousVision")
        {
            return GameParam.NeedUpdate_SimultaneousVision;
        }
        else if (type == "FusionVision")
        {
            return GameParam.NeedUpdate_FusionVision;
        }
        else if (type == "Stereopsis")
        {
            return GameParam.NeedUpdate_Stereopsis;
        }
        else if (type == "VisualFineness" || type == "VisualStimulation")
        {
            return GameParam.NeedUpdate_Visual;
        }

        return true;
    }

    /// <summary>
    /// 设置调试的是否需要上传后台的状态
    /// </summary>
    /// <param name="name"></param>
    public static void SetCallCheckYes(string name)
    {
        // Names are matched exactly and case-sensitively. Both "visualchack" names share the
        // Visual flag, and any other name changes nothing.
        if (name == "simultaneousvisioncheck")
        {
            GameParam.NeedCheck_SimultaneousVision = false;
        }
        if (name == "fusioncheck")
        {
            GameParam.NeedCheck_FusionVision = false;
        }
        if (name == "stereopsischeck")
        {
            GameParam.NeedCheck_Stereopsis = false;
        }

        if (name == "visualchack" || name == "visualchack1")
        {
            GameParam.NeedCheck_Visual = false;
        }
    }

    /// <summary>
    /// 设置检查结果更新后需要调整训练难度系数
    /// </summary>
    /// <param name="name"></param>
    public static void SetSetAdjustDataNo(string name)
    {
        // Uses the same name matching as SetCallCheckYes, but sets the matching NeedUpdate flag to
        // true.
        if (name == "simultaneousvisioncheck")
        {
            GameParam.NeedUpdate_SimultaneousVision = true;
        }
        if (name == "fusioncheck")
        {
            GameParam.NeedUpdate_FusionVision = true;
        }
        if (name == "stereopsischeck")
        {
            GameParam.NeedUpdate_Stereopsis = true;
        }

        if (name == "visualchack" || name == "visualchack1")
        {
            GameParam.NeedUpdate_Visual = true;
        }
    }

    /// <summary>
    /// Restores the initial state: every check and adjustment is needed again and IsTipsEyeRule is
    /// off.
    /// </summary>
    public static void ResetParam()
    {
        GameParam.NeedCheck_SimultaneousVision = true;
        GameParam.NeedCheck_FusionVision = true;
        GameParam.NeedCheck_Stereopsis = true;
        GameParam.NeedCheck_Visual = true;

        GameParam.NeedUpdate_SimultaneousVision = true;
        GameParam.NeedUpdate_FusionVision = true;
        GameParam.NeedUpdate_Stereopsis = true;
        GameParam.NeedUpdate_Visual = true;

        GameParam.IsTipsEyeRule = false;
    }

    public static SceneInfo GetSceneInfo(string name)
    {
        // This empty dictionary is what remains when currentStage is outside 0 to 4, so the lookup
        // then returns null.
        Dictionary<string, SceneInfo> infos = new Dictionary<string, SceneInfo>();

        if (Loading.softWareType == 3)
        {
            infos = sceneC;
        }
        else
        {
            switch (TreatManager.currentStage)
            {
                case 0:
                    infos = scene0;
                    break;
                case 1:
                    infos = scene1;
                    break;
                case 2:
                    infos = scene2;
                    break;
                case 3:
                    infos = scene3;
                    break;
                case 4:
                    infos = scene4;
                    break;
            }
        }

        // Returns null for an unknown name and logs the stage. Callers must handle null.
        if (infos.ContainsKey(name))
        {
            return infos[name];
        }
        else
            Debug.Log("TreatManager.currentStage : " + TreatManager.currentStage + ", 获取不到场景 " + name);
        return null;
    }

    public static void updateTreatPlanListLang()
    {
        // Recomputes each plan's localized name from the current TipsController text.
        foreach (var item in TreatManager.treatPlanLists)
        {
            item.ProjectNameLang = TipsController.Text(item.ProjectName + "0");
        }
    }

    private static string PlatformInfo()
    {
        // A fixed value, so postClientLog reports the same platform on every device.
        return ("Windows");
    }
}
