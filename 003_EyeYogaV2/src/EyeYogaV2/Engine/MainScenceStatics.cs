/*
 * Holds three static lists of Unity objects, each with a method that destroys every entry and then
 * empties the list. It also holds regular expression patterns for checking user input.
 * Object.Destroy only takes effect at the end of the frame, while the list is emptied at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EyeYogaV2.Engine
{
    public static class MainScenceStatics
    {
        public static List<UnityEngine.Object> linesAndDots = new List<UnityEngine.Object>();
        public static List<UnityEngine.Object> loginLogs = new List<UnityEngine.Object>();
        public static List<UnityEngine.Object> checkRecords = new List<UnityEngine.Object>();

        /// <summary>
        /// The list is emptied straight after the loop, so it keeps no references to objects
        /// already queued for destruction.
        /// </summary>
        public static void ClearLinesAndDots()
        {
            foreach (UnityEngine.Object l in linesAndDots)
            {
                UnityEngine.Object.Destroy(l);
            }
            linesAndDots.Clear();
        }
        public static void ClearLoginLogs()
        {
            foreach (UnityEngine.Object l in loginLogs)
            {
                UnityEngine.Object.Destroy(l);
            }
            loginLogs.Clear();
        }
        public static void ClearCheckRecords()
        {
            foreach (UnityEngine.Object l in checkRecords)
            {
                UnityEngine.Object.Destroy(l);
            }
            checkRecords.Clear();
        }

        /// <summary>
        /// An optional area code of 3 or 4 digits followed by a hyphen, then 6 to 8 digits, such as
        /// "010-1234567".
        /// </summary>
        public static string reg_phone = "^(\\d{3,4}-)?\\d{6,8}$";
        /// <summary>
        /// Anchored only at the start. A string matches if it begins with 1, then one or more of 3,
        /// 5, 8 or a comma, then nine digits.
        /// </summary>
        public static string reg_mobile = "^[1]+[3,5,8]+\\d{9}";
        /// <summary>
        /// Exactly 18 digits or exactly 15 digits.
        /// </summary>
        public static string reg_idcard = "(^\\d{18}$)|(^\\d{15}$)";
        /// <summary>
        /// The star allows zero digits, so the empty string matches too.
        /// </summary>
        public static string reg_num = "^[0-9]*$";
        /// <summary>
        /// Exactly six digits, the same pattern as reg_num6.
        /// </summary>
        public static string reg_postc = "^\\d{6}$";
        /// <summary>
        /// The pattern matches word characters, an @, word characters, a dot and word
        /// characters.
        /// </summary>
        public static string reg_email = "\\w{1,}@\\w{1,}\\.\\w{1,}";
        public static string reg_num6 = "^\\d{6}$";
    }
}
