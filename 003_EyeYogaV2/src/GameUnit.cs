/*
 * Sends a click on either of two child buttons into the scene-entry flow that matches the global
 * Loading.softWareType. In the training-type modes, entry first makes server calls: an optional
 * re-check query decides whether a check scene must run first, and CheckPay asks the server to
 * charge for the scene. Both calls share MessageBox's loading animation. A failed request shows a
 * message box whose OK button re-runs the training entry. Before EyeYogaV2.Engine.SceneManager
 * loads the scene, a successful entry records TreatManager state: the start time, a score reset
 * and the game record id.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EyeYogaV2.Engine;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Timers;

public class GameUnit : MonoBehaviour
{
    /// <summary>
    /// This is the scene to enter. Empty makes the training entry return at once. In check mode,
    /// "proagrming" and "allCheck" are handled specially.
    /// </summary>
    public string scenceName;

    // Start is called before the first frame update
    void Awake()
    {
        // Both children must exist under this transform, and they share one handler.
        transform.Find("btnStar").GetComponent<Button>().onClick.AddListener(btnEnterGameClick);
        transform.Find("btnBlue").GetComponent<Button>().onClick.AddListener(btnEnterGameClick);
    }

    private void Start()
    {

    }
    private void Update()
    {
    }
    #region 回调函数

    public void btnEnterGameClick()
    {
        // Four modes share the paid training flow, 练习 loads directly and 筛查 uses the check-mode
        // flow. Any other value does nothing.
        switch (Loading.softWareType)
        {
            case (int)Loading.SoftWareType.训练:
            case (int)Loading.SoftWareType.安卓:
            case (int)Loading.SoftWareType.训练预约:
            case (int)Loading.SoftWareType.移动训练:
                btnEnterGameClick_1();
                break;
            case (int)Loading.SoftWareType.练习:
                btnEnterGameClick_2();
                break;
            case (int)Loading.SoftWareType.筛查:
                btnEnterGameClick_3();
                break;
        }
    }

    /// <summary>
    /// This is async void, so neither the buttons nor the retry in the error box can await it. No
    /// scene loads unless a CheckPay call returns true.
    /// </summary>
    public async void btnEnterGameClick_1()
    {
        Debug.Log("btnEnterGameClick !");
        if (string.IsNullOrEmpty(scenceName))
        {
            return;
        }

        TipsController.StopPlay();

        //是否筛查场景
        if (TreatManager.IsCheckScene(scenceName))
        {
            //筛查场景前需要确认是否有训练天数
            if (!await CheckPay(scenceName))
            {
                return;
            }
            EyeYogaV2.Engine.SceneManager.LoadScene(scenceName);
            // The start time is stamped and the three last-check strings are emptied once the
            // check-scene load has been requested.
            TreatManager.lastTrainTime = System.DateTime.Now;
            TreatManager.lastCheckResult = "";
            TreatManager.lastCheckDetails = "";
            TreatManager.lastGaborCheckResult = "";
            return;
        }

        //1.先判断该筛查场景在本次登陆下是否已经检查过，如果检查过则不再提示
        if (NeedCall())
        {
            // The continuation fills result. It stays null if the request faulted, and the null
            // check after the await turns that into an early return.
            Hashtable result = null;
            MessageBox._instance.ShowLoadingAni();
            await HttpApi.CheckIsNeedReCheck(TreatManager.GetCheckSceneType()).ContinueWith(task =>
            {

                MessageBox._instance.CloseLoadingAni();
                if (task.IsFaulted)
                {
                    Debug.Log("接口请求失败" + task.Exception);
                    // The OK button re-runs the whole training entry as a retry.
                    MessageBox.ShowMessageBox("网络连接异常，请检查网络后重试\n" + task.Exception?.Message, btnEnterGameClick_1,
                        null,
                    MessageBox.Style.OKAndClose,
                    MessageBox.MessageLavel.None);
                    return;
                }
                else
                {
                    result = task.Result;
                    return;
                }
            }, TaskContinuationOptions.ExecuteSynchronously);

            if (result == null)
            {
                return;
            }
            var msg = HashTool.RandHash(result, "msg").ToString();

            // The flow goes to the check branch only if content is the string true, in any letter
            // case. A missing key or any other value takes the no-check branch.
            if (HashTool.RandHash(result, "content") != null &&
                HashTool.RandHash(result, "content").ToString().ToLower() == "true")
            {
                //要筛查，
                //1.先检查 权限验证,训练天数够不够
                if (!await CheckPay(TreatManager.CurrentCheckScene()))
                {
                    return;
                }

                // Training days here are charged for the check scene, not scenceName. The scene
                // name is copied to a local so the OK callback loads exactly this value.
                var checkSceneName = TreatManager.CurrentCheckScene();
                MessageBox.Show0(new MessageBoxParam0()
                {
                    boxUnit = 1,
                    msg = msg,
                    onOKClick = () =>
                    {
                        TreatManager.lastTrainTime = System.DateTime.Now;
                        TreatManager.LastGameScore = 0;
                        EyeYogaV2.Engine.SceneManager.LoadScene(checkSceneName);
                    },
                    style = MessageBox.Style.OK,
                    lavel = MessageBox.MessageLavel.Info
                });
                TipsController.Play(msg);

            }
            else
            {
                // Runs before paying, so it still takes effect if CheckPay then fails.
                BLL.SetCallCheckYes(TreatManager.CurrentCheckScene());
                //不需要筛查,
                //检查 权限验证,训练天数够不够
                if (!await CheckPay(scenceName))
                {
                    return;
                }
                //正式训练不再提示 游戏准备开始了吗？
                TreatManager.lastTrainTime = System.DateTime.Now;
                TreatManager.LastGameScore = 0;
                EyeYogaV2.Engine.SceneManager.LoadScene(scenceName);
            }
        }
        else
        {
            //检查 权限验证,训练天数够不够
            if (!await CheckPay(scenceName))
            {
                return;
            }
            TreatManager.lastTrainTime = System.DateTime.Now;
            TreatManager.LastGameScore = 0;
            EyeYogaV2.Engine.SceneManager.LoadScene(scenceName);
        }
    }

    /// <summary>
    /// 练习 mode skips the server checks and payment.
    /// </summary>
    public void btnEnterGameClick_2()
    {
        TipsController.StopPlay();
        EyeYogaV2.Engine.SceneManager.LoadScene(scenceName);
    }

    /// <summary>
    /// 筛查 mode: "proagrming" does nothing, "allCheck" initialises AllCheck and lets it load, and
    /// any other name loads directly.
    /// </summary>
    public void btnEnterGameClick_3()
    {
        if (scenceName == "proagrming")
        {
            return;
        }
        //增加新屈光筛查7项筛查集合
        if (scenceName == "allCheck")
        {
            AllCheck.InitAllCheck();
            AllCheck._ins.LoadScene();
            return;
        }
        EyeYogaV2.Engine.SceneManager.LoadScene(scenceName);
    }

    #endregion

    /// <summary>
    /// Asks reduceDays2023 to charge for scenceName and returns whether it passed. The continuation
    /// writes pass, and it is read after the await, which finishes only once the continuation has
    /// run. Code "10000" passes and stores gameRecordId in TreatManager. Any other code shows the
    /// server's msg through the "debugger" component, and a fault shows the retry box; both of
    /// these return false.
    /// </summary>
    private async Task<bool> CheckPay(string scenceName)
    {
        MessageBox._instance.ShowLoadingAni();
        var pass = false;
        await HttpApi.reduceDays2023(scenceName).ContinueWith(task =>
        {
            MessageBox._instance.CloseLoadingAni();
            if (task.IsFaulted)
            {
                Debug.Log("接口请求失败" + task.Exception);
                MessageBox.ShowMessageBox("网络连接异常，请检查网络后重试\n" + task.Exception?.Message, btnEnterGameClick_1,
                    null,
                    MessageBox.Style.OKAndClose,
                    MessageBox.MessageLavel.None);
                return;
            }
            else
            {
                var data = task.Result;
                var msg = data["msg"].ToString();
                if (data["code"].ToString() == "10000")
                {
                    TreatManager.gameRecordId = int.Parse(data["gameRecordId"].ToString());
                    pass = true;
                }
                else
                {
                    Dictionary<string, System.Object> p = new Dictionary<string, System.Object>();
                    p.Add("style", "");
                    p.Add("msg", msg);
                    ComponentManager.LoadComponent("debugger", p);
                    pass = false;
                }
                return;
            }
        }, TaskContinuationOptions.ExecuteSynchronously);
        return pass;
    }

    /// <summary>
    /// Maps the current check type to its GameParam switch. VisualFineness and VisualStimulation
    /// share one switch. Any unlisted type, null included, returns true, so the server is asked.
    /// </summary>
    private bool NeedCall()
    {
        //根据筛查类型和开关判断是否需要
        var t = TreatManager.GetCheckSceneType();
        if (t == "SimultaneousVision")
        {
            return GameParam.NeedCheck_SimultaneousVision;
        }
        if (t == "FusionVision")
        {
            return GameParam.NeedCheck_FusionVision;
        }
        if (t == "Stereopsis")
        {
            return GameParam.NeedCheck_Stereopsis;
        }
        if (t == "VisualFineness" || t == "VisualStimulation")
        {
            return GameParam.NeedCheck_Visual;
        }
        return true;
    }
}
