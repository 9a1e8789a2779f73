/*
 * Drives a two-page first-run setup, where Panel0 picks a language and Panel1 picks a server. Each
 * page's Go button stays dim and disabled until a choice is made. A language choice is stored
 * through Edata under "lang" and kept in the lang field, which OnPanel0GoClick uses to fill the
 * server page labels. A server choice sets Setting.CurrentServerURL and stores it under
 * "CurrentServerURL". The final Go stores "init" as "yes", hides this object and calls
 * Loading._Instance.InitScenec.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class InitGuid : MonoBehaviour
{
    public AudioSource audioButtonClick;

    public GameObject Panel0;
    public GameObject Panel1;

    public GameObject SelectLangEnglish;
    public GameObject SelectLangChinese;

    public GameObject SelectServerChina;
    public GameObject SelectServerAfrica;
    public GameObject SelectServerAsia;

    public Text textSelectServer;
    public Text textServerChina;
    public Text textServerAfrica;
    public Text textServerAsia;


    public Button btnLangEnglish;
    public Button btnLangChinese;
    public Button btnServerAsia;


    public Button btnPanel0Go;
    public Button btnPanel1Go;
    public Button btnPanel1Back; 

    /// <summary>
    /// Guard flags checked by the Go handlers, in addition to the disabled buttons.
    /// </summary>
    public bool IsSelectedLang = false;
    public bool IsSelectedServer = false;

    /// <summary>
    /// Holds Setting.LangEN or Setting.LangCN after a choice. SelectNothingLang does not clear it.
    /// </summary>
    private String lang = null;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnEnable()
    {
        btnServerAsia.enabled = false;
        // Each time the object is enabled, setup restarts on the language page with both
        // selections cleared.
        Panel0.SetActive(true);
        Panel1.SetActive(false);

        SelectNothingLang();
        SelectNothingServer();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    #region 第一页面，语言选择



    public void OnLangEnglishClick() {
        audioButtonClick.Play();

        SelectEnglish();
    }


    public void OnLangChineseClick()
    {
        audioButtonClick.Play();
        SelectChinese();
    }

    public void OnPanel0GoClick()
    {

        // Clicks before a language is chosen are ignored without the click sound.
        if (!IsSelectedLang) return;
        audioButtonClick.Play();

        Panel0.SetActive(false);
        Panel1.SetActive(true);

        // If lang matches neither constant, the labels keep their current text.
        if (lang == Setting.LangCN)
        {
            textSelectServer.text = "请选择服务器";
            textServerChina.text = "中国";
            textServerAfrica.text = "非洲";
            textServerAsia.text = "亚太";
        }
        else if (lang == Setting.LangEN) {
            textSelectServer.text = "Please choose your server";
            textServerChina.text = "China";
            textServerAfrica.text = "Africa";
            textServerAsia.text = "Asia";
        }

    }




    #region 选择语言，美味是值，声音是事件



    void SelectEnglish() {
        SelectLangEnglish.SetActive(true);
        SelectLangChinese.SetActive(false);

        // Full alpha marks the chosen option and 0.4 dims the other one.
        btnLangEnglish.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        btnLangChinese.GetComponent<Image>().color = new Color(1, 1, 1, 0.4f);



        IsSelectedLang = true;

        Edata.SetData("lang", Setting.LangEN);
        lang = Setting.LangEN;

        // Re-enabling the Go button at full alpha is what lets the user move on to the server
        // page.
        btnPanel0Go.enabled = true;
        btnPanel0Go.GetComponent<Image>().color = new Color(1, 1, 1, 1);
    }




    void SelectChinese()
    {
        SelectLangEnglish.SetActive(false);
        SelectLangChinese.SetActive(true);

        btnLangEnglish.GetComponent<Image>().color = new Color(1, 1, 1, 0.4f);
        btnLangChinese.GetComponent<Image>().color = new Color(1, 1, 1, 1);

        IsSelectedLang = true;

        Edata.SetData("lang", Setting.LangCN);

        lang = Setting.LangCN;


        btnPanel0Go.enabled = true;
        btnPanel0Go.GetComponent<Image>().color = new Color(1, 1, 1, 1);

    }

    void SelectNothingLang()
    {
        SelectLangEnglish.SetActive(false);
        SelectLangChinese.SetActive(false);

        btnLangEnglish.GetComponent<Image>().color = new Color(1, 1, 1, 0.4f);
        btnLangChinese.GetComponent<Image>().color = new Color(1, 1, 1, 0.4f);

        IsSelectedLang = false;

        btnPanel0Go.enabled = false;
        // Half alpha shows the Go button as unavailable while its component is disabled.
        btnPanel0Go.GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
    }
    #endregion


    #endregion



    #region 第二页面，选择服务器

    public void OnServerChinaClick()
    {
        audioButtonClick.Play();
        SelectURLChina();
    }
    public void OnServerAfricaClick() {
        audioButtonClick.Play();
        SelectURLAfrica();
    }
    public void OnServerAsiaClick() {
        SelectURLAsia();
    }


    public void OnPanel1GoClick() {

        // Nothing happens unless both a language and a server were picked.
        if (!IsSelectedLang) return;
        if (!IsSelectedServer) return;

        audioButtonClick.Play();



        Edata.SetData("init", "yes");


        // Hiding the object before scene setup means a later re-enable runs OnEnable and resets
        // both pages.
        this.gameObject.SetActive(false);
        Loading._Instance.InitScenec();

    }

    public void OnPanel1BackClick()
    {
        audioButtonClick.Play();

        // Going back keeps the server selection and its enabled Go button, so moving forward again
        // needs no new choice.
        Panel0.SetActive(true);
        Panel1.SetActive(false);
    }


    void SelectNothingServer() {

        IsSelectedServer = false;
        SelectServerChina.SetActive(false);
        SelectServerAfrica.SetActive(false);
        SelectServerAsia.SetActive(false);
        btnPanel1Go.enabled = false;
        btnPanel1Go.GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);

    }

    void SelectURLChina() {
        IsSelectedServer = true;
        SelectServerChina.SetActive(true);
        SelectServerAfrica.SetActive(false);
        SelectServerAsia.SetActive(false);

        // The choice takes effect in Setting at once and is also persisted before the final Go is
        // pressed.
        Setting.CurrentServerURL = Setting.URLServerChina;

        Edata.SetData("CurrentServerURL" , Setting.URLServerChina);


        btnPanel1Go.enabled = true;
        btnPanel1Go.GetComponent<Image>().color = new Color(1, 1, 1, 1);
    }

    void SelectURLAfrica() {
        IsSelectedServer = true;
        SelectServerChina.SetActive(false);
        SelectServerAfrica.SetActive(true);
        SelectServerAsia.SetActive(false);

        Setting.CurrentServerURL = Setting.URLServerAfrica;

        Edata.SetData("CurrentServerURL", Setting.URLServerAfrica);


        btnPanel1Go.enabled = true;
        btnPanel1Go.GetComponent<Image>().color = new Color(1, 1, 1, 1);
    }
    void SelectURLAsia() {
       
    }
    #endregion


}
