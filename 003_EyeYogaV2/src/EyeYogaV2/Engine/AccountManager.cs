/*
 * Keeps account state in static fields and PlayerPrefs: a saved account and password, a stored
 * lock time that drives a 310-second lockout, and a message code that expires when its countdown
 * runs out. BoxMsg sends user messages through ComponentManager's "debugger" component. Update has
 * to be called each frame for messageCodeRemain to count down. Once the countdown reaches zero or
 * below, Update clears messageCode, and after that CheckMessageCode rejects every input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;
using EyeYogaV2.Data;

namespace EyeYogaV2.Engine
{
    public class AccountManager : MonoBehaviour
    {
        public static int currentFreezeCount;
        public static float messageCodeRemain = 0;

        public static List<SignInRecord> signInRecords = new List<SignInRecord>();

        public static int signErrorRemainCount = 5;

        static bool isLogin;
        static DateTime loginTime;

        static string messageCode;

        /// <summary>
        /// Builds the settings ComponentManager.LoadComponent expects for "debugger": "msg" holds
        /// the text and "style" is fixed to "notice". No "icon" key is set, so a marker inside the
        /// text chooses the icon there.
        /// </summary>
        public static void BoxMsg(string m = "提示")
        {
            Dictionary<string, object> sets = new Dictionary<string, object>();
            sets.Add("msg", m);
            sets.Add("style", "notice");
            ComponentManager.LoadComponent("debugger", sets);
        }

        /// <summary>
        /// Asks the server whether the number is registered. If it is, a message is shown and the
        /// method returns early; num is not read in this body.
        /// </summary>
        public static void GetMessageCode(string telephone, int num)
        {
            bool isExit = HttpApi.checkPhoneIsExit(telephone);
            if (isExit)
            {
                BoxMsg("该手机已经注册");
                return;
            }
        }

        /// <summary>
        /// Both values default to an empty string when nothing has been saved under the "account"
        /// and "password" keys.
        /// </summary>
        public static void GetLocalPassword(out string account, out string password)
        {
            account = PlayerPrefs.GetString("account", "");
            password = PlayerPrefs.GetString("password", "");
        }

        /// <summary>
        /// Returns the seconds left of a 310-second lock counted from the time stored under
        /// "lockTime", or 0 when nothing is stored. Example: a lock stored 100 seconds ago gives
        /// 210; one stored 400 seconds ago gives -90, which is clamped to 0.
        /// </summary>
        public static float GetLockTimeRemain()
        {
            string lt = PlayerPrefs.GetString("lockTime", "");
            if (string.IsNullOrEmpty(lt))
            {
                return 0;
            }
            DateTime time = DateTime.Parse(lt);
            DateTime now = DateTime.Now;
            float r = 310 - (float)(now - time).TotalSeconds;
            return Mathf.Max(0, r);
        }

        /// <summary>
        /// An unset or cleared code rejects every input, including an empty string, so an expired
        /// code can never match.
        /// </summary>
        public static bool CheckMessageCode(string code)
        {
            if (string.IsNullOrEmpty(messageCode))
            {
                return false;
            }
            return messageCode == code;
        }

        /// <summary>
        /// Each call subtracts the frame's delta time. The code is cleared on the first call after
        /// the remaining time is zero or below, not at the exact moment it expires.
        /// </summary>
        public static void Update()
        {
            if (messageCodeRemain > 0)
            {
                messageCodeRemain -= Time.deltaTime;
            }
            else if (!string.IsNullOrEmpty(messageCode))
            {
                messageCode = null;
            }
        }

        /// <summary>
        /// Writes the same keys that GetLocalPassword reads.
        /// </summary>
        static void SaveLocalPassword(string account, string password)
        {
            PlayerPrefs.SetString("account", account);
            PlayerPrefs.SetString("password", password);
        }

        /// <summary>
        /// Only clears the in-memory flag; the saved account and password stay in PlayerPrefs.
        /// </summary>
        public static void LogOut()
        {
            if (isLogin)
            {
                isLogin = false;
            }
        }
    }
}
