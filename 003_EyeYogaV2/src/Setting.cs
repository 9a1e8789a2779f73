/*
 * Drives the settings panel: volume sliders, the how-to-VR help view, and dropdowns for language,
 * drawing level and 3D render mode, all backed by Edata. Awake finds child controls by fixed paths
 * and wires listeners, Start fills dropdown options and restores saved render choices into
 * SteroController, and OnEnable reloads slider values each time the panel opens. Slider changes
 * are saved at once. Language and render mode are only staged in the dropdowns and written by
 * OnSureClick, which may reload tips and the main scene. OnResetClick restores default config on
 * disk and in memory and clears PlayerPrefs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using EyeYogaV2.Engine;
using JALLERO.Stero;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 设置
/// </summary>
public class Setting : MonoBehaviour
{
    //收听地址
    public static string CurrentServerURL = "";
    public static string CurrentServerURLAdmin = "https://admin.example/";
    public static string URLServerChina = "https://client.example/api/";  //中国服务器域名
    public static string URLServerChinaIP = "http://203.0.113.10:8085/api/"; //中国-测试服-IP地址
    public static string URLServerAfrica = "https://client-africa.example/api/";//非洲服务器域名
    public static string URLServerAsia = ""; //亚洲服务器域名
    public static List<string> Servers = new List<string>();
    public Slider bgSlider;
    public Slider soundSlider;
    public Slider tipsSlider;
    public Button howToVRBtn;
    public Text vrContnetTex;
    public Scrollbar vrShowSlider;
    public Button vrShowUpBtn;
    public Button vrShowDownBtn;
    public AudioSource audio;
    public AudioSource vol_main;
    public Dropdown dropdown_lang;
    public Dropdown dropdown_DrawLevel;
    public Dropdown dropdown_RenderDevice;
    public Button btnEyeTracer;
    public Button btnEyeSwitcher;
    public GameObject titleLangCN;
    public GameObject titleLangEN;
    public GameObject ButtonLicenes;
    public GameObject ButtonPolicy;
    public GameObject ButtonSDK;

    //场景流程控制
    public bool isNeedClose;
    public static string pathMainScene = "Assets/Res/Prefabs/Scenes/mainscene.prefab";

    void Awake()
    {
        Debug.Log("------------------ setting Awake -----------------------");
        // These lookups replace any references assigned in the Inspector. Renaming a child in the
        // prefab makes Find return null and the following GetComponent call throw.
        bgSlider = transform.Find("Sound_BG").GetComponent<Slider>();
        soundSlider = transform.Find("Sound_Sound").GetComponent<Slider>();
        tipsSlider = transform.Find("Sound_Tips").GetComponent<Slider>();
        this.howToVRBtn = this.transform.Find("3DMode/HowToVR").GetComponent<Button>();
        this.vrContnetTex = this.transform.Find("3DMode/HowToVR/Status").GetComponent<Text>();
        this.vrShowSlider = this.transform.Find("HowToVR/Scroll View/Scrollbar Vertical").GetComponent<Scrollbar>();
        this.vrShowUpBtn = this.transform.Find("HowToVR/Scroll View/Button_Up").GetComponent<Button>();
        this.vrShowDownBtn = this.transform.Find("HowToVR/Scroll View/Button_Down").GetComponent<Button>();
        // audio and vol_main both point at the AudioSource on the parent object; onSettingChange
        // sets its volume.
        audio = this.transform.parent.GetComponent<AudioSource>();
        vol_main = this.transform.parent.GetComponent<AudioSource>();

        this.bgSlider.onValueChanged.AddListener((float value) =>
        {
            // Each slider writes its value under a Real_ key and a plain key. OnEnable reads back
            // only the Real_ keys, while Sounds reads the plain Sound_BG key.
            Edata.SetData("Real_Sound_BG", value.ToString());
            Edata.SetData("Sound_BG", value.ToString());
            onSettingChange();
        });
        this.soundSlider.onValueChanged.AddListener((float value) =>
        {
            Edata.SetData("Real_Sound_Sound", value.ToString());
            Edata.SetData("Sound_Sound", value.ToString());
        });
        this.tipsSlider.onValueChanged.AddListener((float value) =>
        {
            Edata.SetData("Real_Sound_Tips", value.ToString());
            Edata.SetData("Sound_Tips", value.ToString());
            // Tips volume takes effect immediately through TipsController, whereas the
            // effect-sound value is only stored.
            TipsController.SetVol(value);
        });
        this.vrShowUpBtn.onClick.AddListener(() =>
        {
            // Each press moves the scrollbar by 0.05, so twenty presses cross the whole 0 to 1
            // range; Scrollbar keeps its value within that range.
            this.vrShowSlider.value = this.vrShowSlider.value - 0.05f;
        });
        this.vrShowDownBtn.onClick.AddListener(() =>
        {
            this.vrShowSlider.value = this.vrShowSlider.value + 0.05f;
        });
        this.howToVRBtn.onClick.AddListener(() =>
        {
            this.transform.Find("HowToVR").gameObject.SetActive(true);
        });
        this.transform.Find("HowToVR/Close").GetComponent<Button>().onClick.AddListener(() =>
        {
            this.transform.Find("HowToVR").gameObject.SetActive(false);
        });
        this.transform.Find("3DMode/Close").GetComponent<Button>().onClick.AddListener(() =>
        {
            this.gameObject.SetActive(false);
        });
        this.transform.Find("3DMode/Sure").GetComponent<Button>().onClick.AddListener(() =>
        {
            Edata.SetData("Real_Sound_BG", bgSlider.value.ToString());
            Edata.SetData("Sound_BG", bgSlider.value.ToString());
            Edata.SetData("Real_Sound_Sound", soundSlider.value.ToString());
            Edata.SetData("Sound_Sound", soundSlider.value.ToString());
            Edata.SetData("Real_Sound_Tips", tipsSlider.value.ToString());
            Edata.SetData("Sound_Tips", tipsSlider.value.ToString());
            this.gameObject.SetActive(false);
            onSettingChange();

        });
        // Applies the saved background volume once during Awake, which runs before OnEnable has
        // loaded the sliders.
        onSettingChange();
    }
  
    #region 语言选项

    /// <summary>
    /// curr_lang holds the saved code. targ_lang holds the dropdown choice and stays empty until
    /// the user picks one. OnSureClick compares the two.
    /// </summary>
    public string curr_lang;
    public string targ_lang;
    #endregion
    #region 图谱选项

    public string curr_atlas;
    public string targ_atlas;
    #endregion

    public bool need_reload_tips = false;
    public bool need_reload_main = false;
    public bool need_reload_atlas = false;

    public void Start()
    {
        Debug.Log("Setting Start");

        this.targ_lang = string.Empty;
        // The atlas type defaults to "0". Only the value "High" changes the drawing-level
        // dropdown, selecting its first entry.
        this.curr_atlas = Edata.GetData("AtlaType", "0");
        this.targ_atlas = string.Empty;

        // 初始化语言选项
        this.InitLanguageOption();

        if (curr_atlas == "High")
        {
            dropdown_DrawLevel.value = 0;
        }

        //菜单中眼追
        if (Loading.name_version == "BV-1" || Loading.name_version == "BV-2" || Loading.name_version == "BV-3")
        {
            btnEyeTracer.gameObject.SetActive(false);
            btnEyeSwitcher.gameObject.SetActive(false);
        }
        else
        {
            btnEyeTracer.gameObject.SetActive(false);
            btnEyeSwitcher.gameObject.SetActive(false);
        }
        if (Loading.IsALBVersion)
        {
            titleLangCN.SetActive(false);
            titleLangEN.SetActive(false);
            dropdown_lang.gameObject.SetActive(false);
        }
        // Options are appended after any already defined on the dropdown in the scene. The
        // selected index is what OnSureClick saves as rendermodel, so reordering these entries
        // changes the meaning of stored values.
        if (Loading.IsALBVersion)
        {
            dropdown_RenderDevice.options.Add(new Dropdown.OptionData() { text = "红蓝眼镜（右蓝）" });
        }
        else
        {
            dropdown_RenderDevice.options.Add(new Dropdown.OptionData() { text = "右蓝左红" });
            dropdown_RenderDevice.options.Add(new Dropdown.OptionData() { text = "右红左蓝" });
            dropdown_RenderDevice.options.Add(new Dropdown.OptionData() { text = "右绿左红" });
            dropdown_RenderDevice.options.Add(new Dropdown.OptionData() { text = "右红左绿" });
        }

        // Both settings default to "0". int.Parse throws if a stored value is not an integer.
        int rd = int.Parse(Edata.GetData("renderdevice", "0"));
        int rm = int.Parse(Edata.GetData("rendermodel", "0"));

        // A renderdevice of 1 discards the saved model and resets both SteroController values to
        // 0. Otherwise the saved model index is applied and selected in the dropdown. OnSureClick
        // writes renderdevice as "0" in both of its branches, so after a save the else branch is
        // taken.
        if (rd == 1)
        {
            SteroController.deviceType = 0;
            SteroController.modelType = 0;
        }
        else
        {
            SteroController.deviceType = 0;
            SteroController.modelType = rm;
            dropdown_RenderDevice.value = rm;
        }
    }
    private void OnEnable()
    {
        //背景音乐
        bgSlider.value = float.Parse(Edata.GetData("Real_Sound_BG", "0"));
        soundSlider.value = float.Parse(Edata.GetData("Real_Sound_Sound", "0"));
        tipsSlider.value = float.Parse(Edata.GetData("Real_Sound_Tips", "0"));

        // The licence, policy and SDK buttons appear only on Android builds.
        if (Loading.IsAndroid)
        {
            ButtonLicenes.SetActive(true);
            ButtonPolicy.SetActive(true);
            ButtonSDK.SetActive(true);
        }
        else
        {
            ButtonLicenes.SetActive(false);
            ButtonPolicy.SetActive(false);
            ButtonSDK.SetActive(false);
        }

    }

    /// <summary>
    /// Reads the stored Real_Sound_BG value rather than the slider, so it applies whatever was last
    /// written to Edata.
    /// </summary>
    void onSettingChange()
    {
        //背景音乐
        audio.volume = float.Parse(Edata.GetData("Real_Sound_BG", "0"));
    }
    #region 选项改变事件

    /// <summary>
    /// 初始化语言选项
    /// </summary>
    public void InitLanguageOption()
    {
        // The default "0" matches neither "cn" nor "en", so it falls through to the final else and
        // selects Chinese.
        curr_lang = Edata.GetData("lang", "0");
        dropdown_lang.options.Add(new Dropdown.OptionData() { text = "简体中文" });
        // English is added only for global builds, so index 1 exists only there.
        if (Loading.IsGlobalVersion) dropdown_lang.options.Add(new Dropdown.OptionData() { text = "English" });

        if (string.IsNullOrEmpty(curr_lang))
        {
            dropdown_lang.value = 0;
            return;
        }

        if (curr_lang == "cn")
        {
            dropdown_lang.value = 0;
        }
        else if (curr_lang == "en")
        {
            dropdown_lang.value = 1;
        }
        else
        {
            dropdown_lang.value = 0;
        }
    }


    #region 事件

    /// <summary>
    /// 当语言选择事件改变时
    /// </summary>
    public void Lang_OnValueChange()
    {
        Debug.Log("Lang_OnValueChange : " + dropdown_lang.value);
        // Only stages the choice in targ_lang. Nothing is saved or applied until OnSureClick.
        if (dropdown_lang.value == 0)
        {
            targ_lang = LangCN;
        }
        else if (dropdown_lang.value == 1)
        {
            targ_lang = LangEN;
        }
        else
        {
            targ_lang = LangCN;
        }
    }

    /// <summary>
    /// 当图谱类型改变选项被选中时执行
    /// </summary>
    public void Atlas_OnValueChange()
    {

    }

    #endregion




    #endregion

    #region 菜单点击

    /// <summary>
    /// 确认修改
    /// </summary>
    public void OnSureClick()
    {
        // 处理语言标识

        if (!string.IsNullOrEmpty(targ_lang) && (targ_lang != this.curr_lang))
        {
            // The language is saved only when a choice was made and it differs from curr_lang.
            // curr_lang is not updated here and keeps the value read by InitLanguageOption.
            Edata.SetData("lang", targ_lang);
            TipsController.curr_words_key = targ_lang;
        }

        if (!string.IsNullOrWhiteSpace(targ_lang) && (targ_lang != this.curr_lang))
        {
            // TipsController.curr_words_key is set above, before these calls, so tips, treatment
            // plan names and the rebuilt main scene all pick up the new language.
            TipsController.Load();

            BLL.updateTreatPlanListLang();

            SceneManager.reload_main();
        }

        Edata._VolSound = -1;
        Edata._VolBGM = -1;

        int rd = this.dropdown_RenderDevice.value;
        Debug.Log("rd : " + rd);

        // An option whose caption contains the naked-eye 3D label saves model 0, whatever its
        // index. Any other option saves its own index; for example, picking the third entry stores
        // rendermodel "2" and sets modelType to 2.
        if (dropdown_RenderDevice.captionText.text.Contains("裸眼3d"))
        {
            Edata.SetData("rendermodel", "0");
            Edata.SetData("renderdevice", "0");
            SteroController.modelType = 0;
            SteroController.deviceType = 0;
        }
        else
        {
            Edata.SetData("rendermodel", rd.ToString());
            Edata.SetData("renderdevice", "0");
            SteroController.modelType = rd;
            SteroController.deviceType = 0;
        }
    }
    /// <summary>
    /// 重置系统
    /// </summary>
    public void OnResetClick()
    {
        //重置系统
        ApiDefaultJson.IsLoaded = false;
        // Default config is reloaded, written over ConfigData.e in persistent storage and decoded
        // into Edata.MainHash, so both disk and memory restart from the defaults.
        ApiDefaultJson.Load();
        File.WriteAllText(Application.persistentDataPath + "/ConfigData.e", ApiDefaultJson.configE);
        Edata.MainHash = JSON.jsonDecode(ApiDefaultJson.configE) as Hashtable;
        // Deletes downloaded files other than the current update package path.
        SoftwareUpdate.CleanAll();
        this.gameObject.SetActive(false);
        // Global builds unload the main scene and rerun config loading. Other builds reload tips
        // and the main scene directly.
        if (Loading.IsGlobalVersion)
        {
            // 关闭主界面文件
            SceneManager.UnloadMainScene();
            Loading._Instance.InitConfig();
        }
        else
        {
            TipsController.Load();
            SceneManager.reload_main();
        }

        // An error from PlayerPrefs.DeleteAll is logged, not rethrown, so the reset still
        // completes.
        CleanPlayerPrefs();

    }
    /// <summary>
    /// 设置颜色里切换
    /// </summary>
    public void OnCheckColorClick()
    {
        MessageBox.ShowMessageBox("功能正在开发中", null, null, MessageBox.Style.OK, MessageBox.MessageLavel.None);
    }
    /// <summary>
    /// 设置眼追
    /// </summary>
    public void OnEyeTracerClick()
    {
        Debug.Log("OnEyeTracerClick");
        // Opens the eye-tracker settings and hides this panel in its place.
        BVEyeTracer.OpenSettingPanel();
        this.gameObject.SetActive(false);
    }

    public void OnEyeSwitcherClick()
    {
        MessageBox.ShowMessageBox("功能正在开发中", null, null, MessageBox.Style.OK, MessageBox.MessageLavel.None);

    }

    private void CleanPlayerPrefs()
    {
        try
        {
            PlayerPrefs.DeleteAll();
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }


    #endregion

    #region 语言类型定义

    /// <summary>
    /// Codes stored under the lang key and used as TipsController.curr_words_key.
    /// </summary>
    public static string LangCN = "cn";
    public static string LangEN = "en";

    public static string CurrentLang = "";

    #endregion

}
