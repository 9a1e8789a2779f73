/*
 * Binds a device by card number, card secret and machine code. Start shows the machine code from
 * Login.GetUdid, and when Loading.softWareType is 2 it hides Cancel so the panel cannot be
 * dismissed. OnSureClick rejects blank fields and a machine code of "0", then calls
 * HttpApi.bindingDevice and shows the returned msg. Only a code of "10000" attaches
 * OnActiveOKClick, which quits the app when the user confirms.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SNPanel : MonoBehaviour
{
    public GameObject snWindow;

    public Text cardNo;

    public Text snNo;

    public Text msg;

    public Text txtUdid;

    public Button btnCancel;

    public Button btnSure;

    private void Start()
    {
        txtUdid.text = Login.GetUdid();

        // 如果是独立的软件版本，不允许退出
        if (Loading.softWareType == 2)
        {
            btnCancel.gameObject.SetActive(false);
            // With Cancel hidden, Sure moves to x 0 so it sits alone in the centre of the window.
            btnSure.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -173);
        }
    }

    private void Update()
    {
    }

    #region onclick回调

    public void OnSureClick()
    {
        if(string.IsNullOrEmpty(cardNo.text.Trim()))
        {
            MessageBox.ShowMessageBox("卡号不能为空", null, null, MessageBox.Style.OK, MessageBox.MessageLavel.None);
            return;
        }
        if (string.IsNullOrEmpty(snNo.text.Trim()))
        {
            MessageBox.ShowMessageBox("卡密不能为空", null, null,MessageBox.Style.OK, MessageBox.MessageLavel.None);
            return;
        }

        // 获取机器码
        string udid = Login.GetUdid();

        if (udid == "0")
        {
            MessageBox.ShowMessageBox("机器码异常请联系管理员", null, null, MessageBox.Style.OK, MessageBox.MessageLavel.None);
            return;
        }

        // Newlines are removed after trimming, so a value pasted across several lines is sent as
        // one string.
        string cd = cardNo.text.Trim().Replace("\n","");
        string sn = snNo.text.Trim().Replace("\n", "");

        Hashtable result = HttpApi.bindingDevice(cd, sn, udid);

        string code = HashTool.RandHash(result, "code").ToString();
        string msg = HashTool.RandHash(result, "msg").ToString();
        
        // A failed bind leaves the panel open, so the user can correct the input and press Sure
        // again.
        if (code != "10000")
        {
            MessageBox.ShowMessageBox(msg, null, null, MessageBox.Style.OK, MessageBox.MessageLavel.None);
            return;
        }

        MessageBox.ShowMessageBox(msg, OnActiveOKClick, null, MessageBox.Style.OK, MessageBox.MessageLavel.None);
    }

    public void OnCancelClick()
    {
        gameObject.SetActive(false);
    }

    public void OnActiveOKClick()
    {
        Application.Quit();
    }

    #endregion

    }
