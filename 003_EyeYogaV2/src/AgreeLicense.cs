/*
 * A Unity panel that fills two scrolling text areas with license and privacy-policy text, picked
 * by the stored "lang" setting, and records the user's yes or no answer. ShowLicense and
 * ShowPrivacyPolicy set the two toggles and then call ShowContent, which shows the panel, scrolls
 * both areas to the top and loads both texts. ShowProductLable and ShowSDK use only the first
 * area. The answer buttons save the choice to PlayerPrefs, Loading.IsAgreeLicense and the toggle
 * on the "login" object, then hide the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class AgreeLicense : MonoBehaviour
{
    public Toggle licenseToggle;
    public Toggle license2Toggle;
    public Text licenseText;
    public Text licenseText2;
    public ScrollRect scrollRect;
    public ScrollRect scrollRect2;

    public Button buttonYES;
    public Button buttonNO;
    public bool IsNeedLoadMainScene;

    public int state = 0;

    public void ShowLicense()
    {
        // The toggles only mark which tab is on; ShowContent loads both texts either way.
        licenseToggle.isOn = true;
        license2Toggle.isOn = false;
        ShowContent();
    }

    public void ShowPrivacyPolicy()
    {
        licenseToggle.isOn = false;
        license2Toggle.isOn = true;
        ShowContent();
    }


    public void ShowContent()
    {
        gameObject.SetActive(true);
        scrollRect.content.anchoredPosition = new Vector2(0, 0);
        // Only "cn" and "en" are matched, so any other value falls back to the Chinese text,
        // including the default "0" when no language is stored.
        if (Edata.GetData("lang", "0") == "cn")
        {
            licenseText.text = TextDATA._INSTANCE.LicenseCN_ANDROID.text;
        }
        else if (Edata.GetData("lang", "0") == "en")
        {
            licenseText.text = TextDATA._INSTANCE.LicenseEN_ANDROID.text;
        }
        else
        {
            licenseText.text = TextDATA._INSTANCE.LicenseCN_ANDROID.text;
        }


        scrollRect2.content.anchoredPosition = new Vector2(0, 0);
        if (Edata.GetData("lang", "0") == "cn")
        {
            licenseText2.text = TextDATA._INSTANCE.PrivacyPolicyCN_ANDROID.text;
        }
        else if (Edata.GetData("lang", "0") == "en")
        {
            licenseText2.text = TextDATA._INSTANCE.PrivacyPolicyEN_ANDROID.text;
        }
        else
        {
            licenseText2.text = TextDATA._INSTANCE.PrivacyPolicyCN_ANDROID.text;
        }
        // This requires the first child of each button to carry a Text component.
        buttonYES.transform.GetChild(0).GetComponent<Text>().fontSize = 50;
        buttonNO.transform.GetChild(0).GetComponent<Text>().fontSize = 50;

    }

    public void ShowProductLable()
    {
        gameObject.SetActive(true);
        // Only licenseText is rewritten, so the second area keeps whatever it last showed and the
        // toggles are left unchanged.
        scrollRect.content.anchoredPosition = new Vector2(0, 0);
        if (Edata.GetData("lang", "0") == "cn")
        {
            licenseText.text = TextDATA._INSTANCE.ProductLableCN_ANDROID.text;
        }
        else if (Edata.GetData("lang", "0") == "en")
        {
            licenseText.text = TextDATA._INSTANCE.ProductLableEN_ANDROID.text;
        }
        else
        {
            licenseText.text = TextDATA._INSTANCE.ProductLableCN_ANDROID.text;
        }
    }
    public void ShowSDK()
    {
        gameObject.SetActive(true);
        scrollRect.content.anchoredPosition = new Vector2(0, 0);
        if (Edata.GetData("lang", "0") == "cn")
        {
            licenseText.text = TextDATA._INSTANCE.SDK_ANDROID_CN.text;
        }
        else if (Edata.GetData("lang", "0") == "en")
        {
            licenseText.text = TextDATA._INSTANCE.SDK_ANDROID_EN.text;
        }
        else
        {
            licenseText.text = TextDATA._INSTANCE.SDK_ANDROID_CN.text;
        }
    }

    public void OnButtonYESClick()
    {       
        // The choice is stored as the string "true" or "false", not as a bool.
        PlayerPrefs.SetString("IsAgreeLicense", "true");
        Loading.IsAgreeLicense = true;
        // This requires a scene object named exactly "login" that has a Login component; if none
        // is found, this line throws before the panel is hidden.
        GameObject.Find("login").GetComponent<Login>().LicencesToggle.isOn = true;

        gameObject.SetActive(false);
    }

    public void OnButtonNOClick()
    {
        // This mirrors the YES handler with false, so a later refusal overwrites an earlier
        // agreement.
        PlayerPrefs.SetString("IsAgreeLicense", "false");
        Loading.IsAgreeLicense = false;
        GameObject.Find("login").GetComponent<Login>().LicencesToggle.isOn = false;

        gameObject.SetActive(false);
    }

}
