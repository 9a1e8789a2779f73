/*
 * Shows client version details and the matching license text. Awake fetches version info from the
 * server and displays the first entry's version and update notes. OnEnable shows the Chinese or
 * English license component for the current language and fills it with the text for the build
 * flavour: ALB, Android or default. The two toggles switch between the update-notes panel and the
 * license panel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class VersionInfo : MonoBehaviour
{
    public GameObject license;
    public GameObject UPContent;
    public Text versionLine;
    public Text upContent;

    public Text licenseCN;
    public TextMeshProUGUI licenseEN;

    void Awake()
    {
        Hashtable ret = HttpApi.GetclientVersion()["content"] as Hashtable;
        ArrayList data= ret["data"] as ArrayList;
        // Only the first entry in the returned list is displayed.
        Hashtable version = data[0] as Hashtable;
        upContent.text = version["content"].ToString() + "\n\n";
        versionLine.text = version["version"].ToString();
    }
    private void OnEnable()
    {
        // For a language key other than "cn" or "en", both license components keep their current
        // active state.
        if (TipsController.curr_words_key == "cn")
        {
            licenseCN.gameObject.SetActive(true);
            licenseEN.gameObject.SetActive(false);
        }
        else if (TipsController.curr_words_key == "en")
        {
            licenseCN.gameObject.SetActive(false);
            licenseEN.gameObject.SetActive(true);
        }

        // ALB is checked before Android, so an ALB build uses the ALB license even when it also
        // runs on Android.
        if (Loading.IsALBVersion)
        {
            if (TipsController.curr_words_key == "cn")
            {
                // Only the component for the current language is filled; the hidden one keeps its
                // previous text.
                licenseCN.text = TextDATA._INSTANCE.LicenseCN_ALB.text;
            }
            else
            {
                licenseEN.text = TextDATA._INSTANCE.LicenseEN_ALB.text;
            }
        }
        else if (Loading.IsAndroid)
        {
            if (TipsController.curr_words_key == "cn")
            {
                licenseCN.text = TextDATA._INSTANCE.LicenseCN_ANDROID.text;
            }
            else
            {
                licenseEN.text = TextDATA._INSTANCE.LicenseEN_ANDROID.text;
            }
        }
        else
        {
            if (TipsController.curr_words_key == "cn")
            {
                licenseCN.text = TextDATA._INSTANCE.LicenseCN.text;
            }
            else
            {
                licenseEN.text = TextDATA._INSTANCE.LicenseEN.text;
            }
        }
    }
    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 升级信息界面
    /// </summary>
    /// <param name="isOn"></param>
    public void OnToggle1ValueChanged(bool isOn)
    {
        // isOn is ignored: this handler always shows the update notes and hides the license.
        license.SetActive(false);
        UPContent.SetActive(true);
    }

    /// <summary>
    /// 授权信息界面
    /// </summary>
    /// <param name="isOn"></param>
    public void OnToggle2ValueChanged(bool isOn)
    {
        license.SetActive(true);
        UPContent.SetActive(false);
    }
}
