/*
 * Runs a three-step password recovery panel. Step one takes an account name, a phone number and an
 * SMS code, step two takes the new password twice, and step three is shown on success.
 * GetCode_OnClick asks the server to send a code and starts a 60-second countdown, which Update
 * runs down and then clears. Next1_OnClick only checks the typed code's format and stores it with
 * the account in fields. Next2_OnClick sends those stored values to the server together with the
 * phone text and the passwords. Awake must run before OnEnable, because OnEnable uses the panels
 * that Awake looks up.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using EyeYogaV2.Engine;
using System.Text.RegularExpressions;
using System;

namespace Assets.Res.Scenes.mainscene.Scripts
{
    public class FindPassword : MonoBehaviour
    {
        private Transform BackGroupPlanl1;//第1步需要填写的信息
        private Transform BackGroupPlanl2;//第2步需要填写的信息
        private Transform BackGroupPlanl3;//第3步需要填写的信息

        //--------第1个界面需要的参数-----
        private InputField Phone;//获取输入的手机号码
        private InputField InputCode;//获取输入的验证码
        private InputField InputZhangHao;
        private Button GetCode;//按钮获取验证码
        private GameObject GetCodeTime;//时间节点
        private Text GetCodeText;//计时60秒
        /// <summary>
        /// Holds the code typed in step one once Next1_OnClick accepts it; Next2_OnClick sends it
        /// as "code".
        /// </summary>
        public string validate_code = string.Empty;
        /// <summary>
        /// Account name saved by Next1_OnClick for the "userName" field of the reset request;
        /// GetCode_OnClick reads the input box directly instead.
        /// </summary>
        public string str_ZhangHao = string.Empty;
        private Button Next1;//下一步按钮
        //--------第2个界面需要的参数---

        private InputField AccountInput;//输入账号
        private InputField passwordInput;//新密码
        private InputField passwordComfireInput;//确认密码
        private Button Next2;//下一步
        //--------第3个界面需要的参数


        //获取验证码状态,0表示没获取过，1表示正在倒计时
        public int send_vcode_state;
        /// <summary>
        /// Seconds left in the resend countdown; it is set back to 60 both when a code is requested
        /// and when the countdown ends.
        /// </summary>
        public float send_vcode_sec = 60;


        /// <summary>
        /// Looks up the three step panels and their controls by child path and wires the buttons,
        /// so a missing child throws here rather than on a later click.
        /// </summary>
        public void Awake()
        {
            BackGroupPlanl1 = this.transform.Find("BackGroup1");
            BackGroupPlanl2 = this.transform.Find("BackGroup2");
            BackGroupPlanl3 = this.transform.Find("BackGroup3");
            
            Phone = BackGroupPlanl1.transform.Find("Phone").GetComponent<InputField>();
            InputCode = BackGroupPlanl1.transform.Find("InputCode").GetComponent<InputField>();
            InputZhangHao = BackGroupPlanl1.transform.Find("zhanghao").GetComponent<InputField>();
            GetCode = BackGroupPlanl1.transform.Find("GetCode").GetComponent<Button>();
            GetCodeTime = BackGroupPlanl1.transform.Find("GetCode/GetCodeTime").gameObject;
            GetCodeText = BackGroupPlanl1.transform.Find("GetCode/GetCodeTime/Text").GetComponent<Text>();
            Next1 = BackGroupPlanl1.transform.Find("Next1").GetComponent<Button>();

            passwordInput = BackGroupPlanl2.transform.Find("Password").GetComponent<InputField>();
            passwordComfireInput = BackGroupPlanl2.transform.Find("ConfirmPassword").GetComponent<InputField>();
            Next2 = BackGroupPlanl2.transform.Find("Next2").GetComponent<Button>();

            //添加按钮点击事件
            GetCode.onClick.AddListener(GetCode_OnClick);
            Next1.onClick.AddListener(Next1_OnClick);
            Next2.onClick.AddListener(Next2_OnClick);
        }

        public void OnEnable()
        {
            Debug.Log("FindPassword OnEnable");
            // 初始化
            BackGroupPlanl1.gameObject.SetActive(true);
            BackGroupPlanl2.gameObject.SetActive(false);
            BackGroupPlanl3.gameObject.SetActive(false);
            // Hides the countdown label so a reopened panel starts at step one.
            GetCodeTime.SetActive(false);
        }

        public void Update()
        {
            if (send_vcode_state == 1)//正在倒计时
            {
                // Counts down by frame time. Convert.ToInt32 rounds to the nearest whole number,
                // so 59.6 seconds shows as "60秒" and the label reads "0秒" for the last half second
                // before the else branch runs.
                if (send_vcode_sec > 0)
                {
                    send_vcode_sec -= Time.deltaTime;
                    GetCodeText.text = Convert.ToInt32(send_vcode_sec) + "秒";

                }
                else//倒计时结束
                {
                    GetCodeTime.SetActive(false);//隐藏倒计时
                    this.GetCode.enabled = true;//设置为可点击
                    GetCodeText.text = "";
                    send_vcode_state = 0;//设置为未初始秒数状态
                    send_vcode_sec = 60;//初始化状态
                }
            }
        }


        //获取验证码事件
        public void GetCode_OnClick()
        {
            String phones = this.Phone.text;//手机号码
            // Local copy of the account box, separate from the str_ZhangHao field, which this
            // method leaves unchanged.
            String str_ZhangHao = this.InputZhangHao.text;
            if (String.IsNullOrEmpty(str_ZhangHao))
            {
                MessageBox.ShowMessageBox("提示：请输入账号！");
                return;
            }
            // The phone must be non-empty, match MainScenceStatics.reg_mobile and have exactly 11
            // characters; a 10-digit number fails the length check even if the pattern accepts it.
            if (String.IsNullOrEmpty(phones))
            {
                MessageBox.ShowMessageBox("提示：请输入手机号码！");
                return;
            }
            else if (!Regex.IsMatch(phones, MainScenceStatics.reg_mobile) || phones.Length != 11)
            {
                MessageBox.ShowMessageBox("提示：请输入正确的手机号码！");
                return;
            }


           // Only result code "10000" falls through to the countdown below. "10001", any other
           // code (showing the server's "msg" or "message" text, or a generic failure), and a null
           // or code-less result all return first, so the button stays clickable.
           Hashtable result= HttpApi.mobileValidCode(phones, 1, str_ZhangHao);
            if (result!=null&&result.ContainsKey("code"))
            {
                if (result["code"].ToString() == "10000")
                {
                    MessageBox.ShowMessageBox("提示：验证码已发送！");
                }
                else if (result["code"].ToString() == "10001")
                {
                    MessageBox.ShowMessageBox("提示：请输入正确的手机号码！");
                    return;
                }
                else if (result.ContainsKey("msg"))
                {
                    MessageBox.ShowMessageBox(result["msg"].ToString());
                    return;
                }
                else if (result.ContainsKey("message"))
                {
                    MessageBox.ShowMessageBox(result["message"].ToString());
                    return;
                }
                else
                {
                    MessageBox.ShowMessageBox("提示：验证码发送失败！");
                    return;
                }
            }
            else
            {
                MessageBox.ShowMessageBox("提示：系统错误请稍后再试！");
                return;
            }
            // Starts the countdown that Update runs; disabling the Button component blocks further
            // clicks until the countdown ends.
            send_vcode_state = 1;
            send_vcode_sec = 60;//60秒
            this.GetCode.enabled = false;//设置为不可用
           
            this.GetCodeTime.SetActive(true);
        }

        //1 第1个界面的下一步点击事件
        public void Next1_OnClick()
        {
            //判断验证码是否为空
            String str_code = this.InputCode.text;
            // Checks run in this order: code present, account present, then code format against
            // MainScenceStatics.reg_num6; the first failure shows its message and the step stays
            // open.
            if (String.IsNullOrEmpty(str_code))
            {
                MessageBox.ShowMessageBox("提示：请填写验证码！");
                return;
            }
            //判断账户
            String str_ZhangHao = this.InputZhangHao.text;
            if (String.IsNullOrEmpty(str_ZhangHao))
            {
                MessageBox.ShowMessageBox("提示：请填写账号！");
                return;
            }
            if (!Regex.IsMatch(str_code, MainScenceStatics.reg_num6))
            {
                MessageBox.ShowMessageBox("提示：验证码格式不正确！");
                return;
            }
            // No server check happens here; the code is only stored, and it is checked when
            // Next2_OnClick submits the reset.
            validate_code = str_code;

            this.str_ZhangHao = str_ZhangHao;
            //验证码和账号都有效，进去第2步
            this.BackGroupPlanl2.gameObject.SetActive(true);
            this.BackGroupPlanl1.gameObject.SetActive(false);

        }

        //2 第2个界面的下一步按钮事件
        public void Next2_OnClick()
        {
            // Read again from step one's box when this button is pressed, not taken from the
            // moment the code was sent.
            string phoneNum = this.Phone.text;//手机号码
            String str_password = this.passwordInput.text;//新密码
            String str_password2 = this.passwordComfireInput.text;
            // Each password must be 6 to 15 characters inclusive: a 5-character one is rejected
            // and a 15-character one is accepted. Both are length-checked before they are compared
            // with each other.
            if (String.IsNullOrEmpty(str_password))
            {
                MessageBox.ShowMessageBox("提示：请输入新密码!");
                return;
            }
            else if (str_password.Length < 6 || str_password.Length > 15)
            {
                MessageBox.ShowMessageBox("提示：密码长度在6到15位");
                return;
            }

            if (String.IsNullOrEmpty(str_password2))
            {
                MessageBox.ShowMessageBox("提示：请输入确认密码！");
                return;
            }
            else if (str_password2.Length < 6 || str_password2.Length > 15)
            {
                MessageBox.ShowMessageBox("提示：密码长度在6到15位");
                return;
            }

            if (str_password != str_password2)
            {
                MessageBox.ShowMessageBox("提示：两次密码输入不相同！");
                return;
            }

            string vcode = this.validate_code;//验证码

            // Request fields are mobile, code, userName, password and confirmPassword; code and
            // userName come from the fields stored in step one.
            Hashtable conpans = new Hashtable();
            conpans.Add("mobile", phoneNum);
            conpans.Add("code", vcode);
            conpans.Add("userName", this.str_ZhangHao);
            conpans.Add("password", str_password);//新密码
            conpans.Add("confirmPassword", str_password2);//确认密码
            var result = HttpApi.FindPassword(conpans);
            // HashTool.RandHash reads the "code" and "msg" entries of the response. Only "10000"
            // moves to step three; any other code shows msg and leaves step two open.
            var re_code = HashTool.RandHash(result, "code").ToString();
            var msg = HashTool.RandHash(result, "msg").ToString();
            if (re_code == "10000")
            {
                //找回密码成功
                this.BackGroupPlanl3.gameObject.SetActive(true);
                this.BackGroupPlanl2.gameObject.SetActive(false);
            }
            else
            {
                MessageBox.ShowMessageBox(msg);
                return;
            }
        }
    }
}
