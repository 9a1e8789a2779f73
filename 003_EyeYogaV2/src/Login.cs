/*
 * Sets up the login screen: which logos show depends on the build flags, and on Android the
 * license toggle is restored from the saved "IsAgreeLicense" value. It also provides the device
 * id, a hidden tap counter that switches the current server URL between its IP and domain-name
 * forms, and a logo click that shows activation info or the serial panel. The license, privacy,
 * SDK and product-label buttons each set the shared AgreeLicense state to 4 before opening their
 * page.
 */
using System;
using System.Text;
using UnityEngine.Networking;
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;
using EyeYogaV2.Engine;
using DG.Tweening;

public class Login : MonoBehaviour
{
    /// <summary>
    /// Overwritten on every GetUdid call with the raw device identifier.
    /// </summary>
    public static string udid;
    public GameObject ButtonClose;
    public GameObject SNPanel;
    public GameObject LogoLANVANIALeftUp;
    public GameObject LogoLANVANIACenter;
    public GameObject LogoCenter1;
    public GameObject LogoCenter2;
    public GameObject ForgetPasssword;
    public GameObject Licences;
    public Toggle LicencesToggle;
    /// <summary>
    /// Counts taps on the hidden log button; see LogEnableButtonClick.
    /// </summary>
    public int openLogPanel_ct;

    void Start()
    {
        // The no-logo flag is checked before the ALB flag, so it wins when both are set. The ALB
        // layout also hides the forgotten-password entry.
        if (Loading.IsNoLogoVersion)
        {
            LogoLANVANIALeftUp.SetActive(false);
            LogoLANVANIACenter.SetActive(false);
            LogoCenter1.SetActive(false);
            LogoCenter2.SetActive(true);
        }
        else if (Loading.IsALBVersion)
        {
            LogoLANVANIALeftUp.SetActive(false);
            LogoLANVANIACenter.SetActive(false);
            LogoCenter1.SetActive(true);
            LogoCenter2.SetActive(false);
            ForgetPasssword.SetActive(false);
        }
        else
        {
            LogoLANVANIALeftUp.SetActive(true);
            LogoLANVANIACenter.SetActive(true);
            LogoCenter1.SetActive(true);
            LogoCenter2.SetActive(false);
        }


        if (Loading.IsAndroid)
        {
            Licences.SetActive(true);
            // Only the exact string "true" ticks the toggle; a missing key reads as "false". The
            // toggle's change handler only logs.
            if (PlayerPrefs.GetString("IsAgreeLicense", "false") == "true")
            {
                LicencesToggle.isOn = true;
            }
            else
            {
                LicencesToggle.isOn = false;
            }
        }
        else
        {
            Licences.SetActive(false);
        }
    }

    public void Update()
    {

    }

    public static string GetUdid()
    {
        try
        {
            udid = SystemInfo.deviceUniqueIdentifier;

            // An empty identifier or any exception yields "0", so callers always get a non-empty
            // string.
            if (string.IsNullOrEmpty(udid)) {
                return "0";
            }

            return udid;
        }
        catch (Exception)
        {
            return "0";
        }
    }

    public void LogEnableButtonClick()
    {
        openLogPanel_ct++;
        // Taps 1 to 3 only count; the fourth resets the counter and flips between the IP and
        // domain URLs, announcing the new mode.
        if (openLogPanel_ct > 3)
        {
            openLogPanel_ct = 0;
            if (!Loading.IsUseIPRequest)
            {
                Setting.CurrentServerURL = Setting.URLServerChinaIP;
                Loading.IsUseIPRequest = true;
                MessageBox.ShowMessageBox("USE IP REQUEST!", null, null, MessageBox.Style.OKAndClose, MessageBox.MessageLavel.None);
            }
            else
            {
                Setting.CurrentServerURL = Setting.URLServerChina;
                Loading.IsUseIPRequest = false;
                MessageBox.ShowMessageBox("USE DOMAIN NAME REQUEST!", null, null, MessageBox.Style.OKAndClose, MessageBox.MessageLavel.None);
            }
        }
    }

    public void LogDisableButtonClick()
    {

    }

    public void OnBtnLogoClick()
    {
        string sn = GetUdid();
        if (Loading.IsActiveEquip)
        {
            //显示激活设备
            StartCoroutine(MainScene._Instance.ShowActiveInfo());
        }
        else
        {
            // The serial text shown is the value from GetUdid, so it reads "0" when no identifier
            // is available.
            SNPanel.transform.Find("SNWindow/机器码SN").transform.GetComponent<Text>().text = sn;
            SNPanel.SetActive(true);
        }
    }

    public void OnLicencesToggleChange()
    {
        Debug.Log("OnLicencesToggleChange : " + LicencesToggle.isOn);
    }

    public void ShowLicense()
    {
        // Each page opener sets the shared AgreeLicense state to 4 before calling that component's
        // show method.
        BVController.agreeLicense.GetComponent<AgreeLicense>().state = 4;
        BVController.agreeLicense.ShowLicense();
    }

    public void ShowPrivacyPolicy()
    {
        BVController.agreeLicense.GetComponent<AgreeLicense>().state = 4;
        BVController.agreeLicense.ShowPrivacyPolicy();
    }

    public void ShowSDK()
    {
        BVController.agreeLicense.GetComponent<AgreeLicense>().state = 4;
        BVController.agreeLicense.ShowSDK();
    }

    public void ShowProductLable()
    {
        BVController.agreeLicense.GetComponent<AgreeLicense>().state = 4;
        BVController.agreeLicense.ShowProductLable();
    }
}
