/*
 * Wraps the server endpoints the client calls in static methods. Most methods build a Hashtable of
 * parameters and pass it, with an endpoint name and an HTTP verb string, to the inherited HttpGet,
 * HttpPost or their async versions. GET helpers get back a string, which they turn into a
 * Hashtable with ToHashtble or JSON.jsonDecode; POST helpers return the Hashtable they receive. A
 * few members keep static state: the baseConfig cache and the image-update callback fired after an
 * upload.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EyeYogaV2.Data;
using EyeYogaV2.Engine;
using EyeYogaV2.Tool.Extensions;
using UnityEngine;
using UnityEngine.Networking;
using LitJson;
using System.Threading.Tasks;

public class HttpApi : HttpRequest
{
    /// <summary>
    /// Must be assigned before uploadPicture succeeds, since it is invoked without a null check.
    /// </summary>
    public static Action<string> UpdateImageAct;
    public static Hashtable checkHeartBeat(Hashtable hashtable = null,Action callbackconfirm = null,Action callbackcanscel = null)
    {
        // With no table given, a new one holding only the current account id is sent; a table
        // passed in by the caller is sent as it is.
        if (hashtable == null)
        {
            hashtable = new Hashtable();
            hashtable.Add("userid", AccountInfo.id);
        }
        return HttpPost(hashtable, "checkHeartBeat", "POST");
    }


    //客户端日志
    public static Hashtable clientLog(Hashtable hashtable)
    {
        // The clientLog endpoint is used both ways: this POST sends a log entry, while GetLoginLog
        // reads entries with GET.
        return HttpPost(hashtable, "clientLog", "POST");
    }

    public static Hashtable GetLoginLog(int userid, int index = 1)
    {
        var hashtable = new Hashtable();
        hashtable.Add("userId", userid);
        // page is sent as a string but pageSize as a number, fixed at 12.
        hashtable.Add("page", index.ToString());
        hashtable.Add("pageSize", 12);
        return HttpGet(hashtable, "clientLog", "GET").ToHashtble();
    }
    
    // 病程记录
    public static Hashtable CaseInfo(int userid)
    {
        var hashtable = new Hashtable();
        hashtable.Add("userId", userid);
        return HttpGet(hashtable, "caseInfo", "GET").ToHashtble();
    }

    public static Hashtable CaseRecord(int page = 1,int pageNumber = 20)
    {
        // By default this asks for page 1 with 20 records per page.
        var hashtable = new Hashtable();
        hashtable.Add("page",page);
        hashtable.Add("pageSize",pageNumber);
        return HttpGet(hashtable, "caseRecord", "GET","获取病程列表：").ToHashtble();
    }

    /// <summary>
    /// 保存检测记录
    /// </summary>
    /// <param name="hashtable"></param>
    public static Hashtable CheckRecord(Hashtable hashtable)
    {
        // This overload saves a record through POST; the int overload below reads the latest one
        // through GET, so the argument type picks the direction.
        return HttpPost(hashtable, "checkRecord2023", "POST");
    }

    /// <summary>
    /// 32λMD5加密
    /// </summary>
    /// <param name="password"></param>
    /// <returns></returns>
    public static string MD5Encrypt32(string password)
    {
        string cl = password;
        string pwd = "";
        System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();//实例化一个md5对像
        // 加密后是一个字节类型的数组，这里要注意编码UTF8/Unicode等的选择　
        byte[] s = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(cl));
        // Each of the 16 digest bytes becomes two lowercase hex digits, so the result is always 32
        // characters; a byte of 10 becomes "0a", not "a".
        for (int i = 0; i < s.Length; i++)
        {
            // 将得到的字符串使用十六进制类型格式。格式后的字符是小写的字母，如果使用大写（X）则格式后的字符是大写字符 
            pwd = pwd + s[i].ToString("x2");
        }
        return pwd;
    }
    public static Hashtable Login(Hashtable hashtable)
    {
        // Overwrites the caller's table in place, so after the call it holds the hash rather than
        // the plain password; a password that is not a string becomes null through as, and
        // GetBytes then throws.
        hashtable["password"] = MD5Encrypt32(hashtable["password"] as string);
        return HttpPost(hashtable, "login", "POST");
    }

    public static Hashtable changePassword(Hashtable hashtable)
    {
        return HttpPost(hashtable, "changePassword", "PUT");
    }
    
    public static Hashtable dataStatistics(int userid,string CheckName)
    {
        var hashtable = new Hashtable();
        hashtable.Add("userId", userid);
        return HttpGet(hashtable, "dataStatistics", "GET").ToHashtble();
    }

    public static Hashtable CheckRecordNew(int userid,string CheckName)
    {
        var hashtable = new Hashtable();
        hashtable.Add("userId", userid);
        hashtable.Add("checkName", CheckName);
        return HttpGet(hashtable, "checkRecordByUser", "GET").ToHashtble();
    }

    /// <summary>
    /// 获取多类型训练记录
    /// </summary>
    public static Hashtable CheckRecord(int userid)
    {
        var hashtable = new Hashtable();
        hashtable.Add("userId", userid);
        return HttpGet(hashtable, "getLastCheckRecord", "GET").ToHashtble();
    }

    public static Hashtable CheckAllLog(int userid, int index = 1)
    {
        var hashtable = new Hashtable();
        hashtable.Add("userId", userid);
        hashtable.Add("page", index.ToString());
        hashtable.Add("pageSize", 12);
        return HttpGet(hashtable, "checkRecord", "GET").ToHashtble();
    }

    /// <summary>
    /// 获取训练记录
    /// </summary>
    /// <returns></returns>
    public static Hashtable gameRecordLog(int userid, int index = 1)
    {
        var hashtable = new Hashtable();
        hashtable.Add("userId", userid);
        hashtable.Add("page", index.ToString());
        hashtable.Add("pageSize", 12);
        var res = HttpGet(hashtable, "gameRecord", "GET");
        Debug.Log($"<color=yellow>获取训练记录: id={userid}    {res}</color>");
        return res.ToHashtble();
    }

    public static async Task<Hashtable> WgameRecordLog(Hashtable hashtable)
    {
        // Hashtable.Add throws if the caller's table already has an id key; the id comes from
        // TreatManager.gameRecordId, not from the caller.
        hashtable.Add("id", TreatManager.gameRecordId);
        return await HttpPostAsync(hashtable, "gameRecord2023", "POST");
    }

    public static Hashtable Register(Hashtable hashtable, string code)
    {
        // The validation code travels in the endpoint path as a query parameter, while the table
        // holds the rest of the data.
        return HttpPost(hashtable, "user?validCode=" + code, "POST");
    }

    /// <summary>
    /// 获取用户信息
    /// </summary>
    public static Hashtable userInfo(int userid)
    {
        var hashtable = new Hashtable();
        hashtable.Add("userId", userid);
        return HttpGet(hashtable, "userInfo", "GET", "获取用户信息").ToHashtble();
    }

    public static string AlPayOrder(int priceId, int days)
    {
        var hashtable = new Hashtable();
        hashtable.Add("userId", AccountInfo.id);
        hashtable.Add("priceId", priceId);
        hashtable.Add("days", days);
        // Assumes the reply has an outTradeNo entry; if it is missing, ToString on the null value
        // throws.
        var outTradeNo = HttpGet(hashtable, "order", "GET").ToHashtble()["outTradeNo"].ToString();
        return outTradeNo;
    }

    public static Hashtable PayLog(int page)
    {
        var hashtable = new Hashtable();
        hashtable.Add("userId", AccountInfo.id);
        hashtable.Add("page", page);
        return HttpGet(hashtable, "rechargeRecord", "GET").ToHashtble();
    }

    public static Hashtable FindPassword(Hashtable hashtable)
    {
        return HttpPost(hashtable, "findPass", "POST");
    }

    public static bool checkPhoneIsExit(string phone)
    {
        var hashtable = new Hashtable();
        hashtable.Add("mobile", phone);
        var code = HttpGet(hashtable, "checkPhoneIsExit", "GET", "获取手机号码是否注册").ToHashtble()["code"].ToString();
        // Only code 10000 yields false; 10001 and any other code, including unexpected ones, yield
        // true.
        if (code == "10000")
        {
            return false;
        }
        else if (code == "10001")
        {
            return true;
        }

        return true;
    }
    /// <summary>
    /// 修改治疗计划
    /// 
    /// </summary>
    /// <param name="hashtable"></param>
    /// <returns></returns>
    public static Hashtable UpdateTreatPlan(Hashtable hashtable)
    {
        // Goes through HttpPost but with the PUT verb, as changePassword, UpdateVersion and
        // DeviceInfo also do.
        return HttpPost(hashtable, "updateTreatInfo", "PUT");
    }

    public static Hashtable freezeUser()
    {
        var hashtable = new Hashtable();
        hashtable.Add("userId", AccountInfo.id);
        return HttpPost(hashtable, "freezeUser", "POST");
    }

    public static Hashtable GetclientVersion()
    {
        var hashtable = new Hashtable();
        // Sends count 10 for this model; GetVersionInfoLog calls the same endpoint with page 1 and
        // count 1.
        hashtable.Add("count", 10);
        hashtable.Add("model", ApplicationManager.model);
        return HttpGet(hashtable, "versionInfoLog", "GET", "获取版本信息").ToHashtble();
    }

    public static Hashtable UpdateVersion(Hashtable hashtable)
    {
        return HttpPost(hashtable, "clientVersion", "PUT");
    }

    public static string uploadPicture(string FilePath)
    {
        var list = new List<string>();
        list.Add(FilePath);
        // The single path is wrapped in a list. The raw reply string is returned whether or not
        // the upload succeeded, and only code 10000 fires UpdateImageAct with imgPath.
        var result = HttpPostUpFile(list, "uploadPicture");
        var resultHash = result.ToHashtble();
        if (resultHash["code"].ToString() == "10000")
        {
            UpdateImageAct.Invoke(resultHash["imgPath"].ToString());
            Debug.Log("上传图片成功:" + result);
        }

        return result;
    }
    public static Hashtable DeviceInfo(string device, int screenWidth, int screenHeight)
    {
        var hashtable = new Hashtable();
        hashtable.Add("device", device);
        hashtable.Add("screenWidth", screenWidth);
        hashtable.Add("screenHeight", screenHeight);
        return HttpPost(hashtable, "deviceInfo", "PUT");
    }

    public static Hashtable Getnews(int page = 1, int pageSize = 10)
    {
        Debug.Log(pageSize);
        var hashtable = new Hashtable();
        hashtable.Add("page", page);
        hashtable.Add("pageSize", pageSize);
        return HttpGet(hashtable, "news", "GET", "获取公告信息").ToHashtble();
    }

    public static Hashtable ApplicationNotice(int page = 1, int pageSize = 10)
    {
        var hashtable = new Hashtable();
        hashtable.Add("page", page);
        hashtable.Add("pageSize", pageSize);
        return HttpGet(hashtable, "applicationNotice", "GET", "获取公告信息").ToHashtble();
    }

    public static async Task<Hashtable> CheckIsNeedReCheck(string typeString)
    {
        var hashtable = new Hashtable();
        hashtable.Add("type", typeString);
        // The device is identified by SystemInfo.deviceUniqueIdentifier, along with the current
        // screen size in pixels.
        hashtable.Add("device", SystemInfo.deviceUniqueIdentifier);
        hashtable.Add("screenWidth", Screen.width);
        hashtable.Add("screenHeight", Screen.height);
        var result =
            await HttpGetAsync(hashtable, "checkIsNeedReCheck", "GET");
        // as Hashtable yields null when the reply does not decode to a JSON object, so callers
        // must check for null; the same holds for the other jsonDecode helpers below.
        var hash = JSON.jsonDecode(result) as Hashtable;
        return hash;
    }

    public static Hashtable GetEyeChart()
    {
        var hashtable = new Hashtable();
        hashtable.Add("userId", AccountInfo.id);
        var result = HttpRequest.HttpGet(hashtable, "getEyeChart", "GET");
        var hash = JSON.jsonDecode(result) as Hashtable;
        return hash;
    }

    public static Hashtable mobileValidCode(string phone, int num,string account)
    {
        // Phone and count become path segments, so phone "P" and num 2 give
        // "code/mobileValidCode/P/2"; only the trimmed account goes in the table.
        var dir = "code" + "/" + "mobileValidCode" + "/" + phone + "/" + num;
        var ht = new Hashtable();
        ht.Add("account",account.Trim());
        string result = HttpGet(ht, dir, "GET");
        var hash = JSON.jsonDecode(result) as Hashtable;
        return hash;
    }

    /// <summary>
    /// 根据游戏名称获取该游戏排名列表
    /// </summary>
    /// <param name="gameName"></param>
    /// <param name="Count"></param>
    /// <returns></returns>
    public static Hashtable GetRankListByGamename(string gameName,int Count = 10)
    {
        var hashtable = new Hashtable();
        hashtable.Add("gameName", gameName);
        hashtable.Add("count",Count);
        var result = HttpRequest.HttpGet(hashtable, "findGameScoreRankByGameName", "GET");
        var hash = JSON.jsonDecode(result) as Hashtable;
        return hash;
    }

    /// <summary>
    /// 获取当前版本当前平台号信息
    /// </summary>
    /// <returns></returns>
    public static Hashtable GetVersionInfoLog()
    {
        var hashtable = new Hashtable();
        hashtable.Add("page", 1);
        hashtable.Add("count", 1);
        hashtable.Add("model", ApplicationManager.model);
        var result = HttpRequest.HttpGet(hashtable, "versionInfoLog", "GET");
        var hash = JSON.jsonDecode(result) as Hashtable;
        return hash;
    }
    /// <summary>
    /// 结束一场训练要减少天数
    /// </summary>
    /// <param name="sceneName"></param>
    /// <returns></returns>
    public static async Task<Hashtable> reduceDays2023(string sceneName)
    {
        // Scene details come from BLL. type and sceneType are sent as strings, and checkMode is
        // the stored 3DMode setting, or "0" when none is stored.
        var sceneInfo = BLL.GetSceneInfo(sceneName);
        var hashtable = new Hashtable();
        hashtable.Add("sceneName",sceneName);
        hashtable.Add("type",sceneInfo.treatmentType.ToString());
        hashtable.Add("checkMode", Edata.GetData("3DMode","0"));
        hashtable.Add("sceneType", sceneInfo.sceneType.ToString());
        return await HttpPostAsync(hashtable, "reduceDays202304", "POST");
    }
    #region 从Httprequest中转移过来的方法
        /// <summary>
    /// 游戏
    /// </summary>
    public static Hashtable GameConfig() {
        var hashtable = new Hashtable();
        var result = HttpGet(hashtable, "gameConfig", "GET", "获取游戏参数");
        var json = result.ToHashtble();
        return json;
    }

    /// <summary>
    /// 配置文件
    /// </summary>
    public static string baseConfig_cache;
    public static string baseConfig()
    {
        // Fetched only while the cache is null or empty, so the first non-empty result is reused
        // for the rest of the run; ApiDefaultJson.baseConfig is null unless ApiDefaultJson.Load
        // ran first.
        if (string.IsNullOrEmpty(baseConfig_cache))
        {
            baseConfig_cache = http_get(create_url("baseConfig"), ApiDefaultJson.baseConfig);
        }
        return baseConfig_cache;
    }
    public static string lpBaseConfig()
    {
        // Unlike baseConfig, this is fetched on every call and never cached.
        var json = http_get(create_url("lp/baseConfig"), ApiDefaultJson.baseConfig);
        return json;
    }
    public static Hashtable bindingDevice(string cardNo,string snNo,string device)
    {
         var hashtable = new Hashtable();
         hashtable.Add("cardNo",cardNo);
         hashtable.Add("snNo",snNo);
         hashtable.Add("device",device);
         var result = HttpPost(hashtable, "bindingDevice", "POST");
         return result;
    }
    public static Hashtable config()
    {
        // No default text is passed here, and the reply is returned as decoded: null if it is not
        // a JSON object.
        var json = http_get(create_url("config"), null);
        var result = JSON.jsonDecode(json)   as Hashtable;
        return result;
    }
    #endregion

    /// <summary>
    /// 测试3d视力获取量表信息
    /// </summary>
    public static Hashtable getGameRecordChart_cache;
}
