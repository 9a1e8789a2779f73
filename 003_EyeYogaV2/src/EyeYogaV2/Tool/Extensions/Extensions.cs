/*
 * String extension helpers. Conversions to a Hashtable, an int or a colon-to-equals string return
 * null, 0 or an empty string instead of throwing. There is also an MD5 hex digest in 16 or 32
 * characters, plus format checks for phone numbers, 18-character ID numbers, postal codes, e-mail,
 * passwords and user names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

namespace EyeYogaV2.Tool.Extensions
{
    /// <summary>
    /// 拓展类
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// string转HashTable
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static Hashtable ToHashtble(this string str)
        {
            try
            {
                if (str == null || str == "")
                {
                    return null;
                }
                // A decoded value that is not a Hashtable becomes null through the as cast, as
                // does any decode exception.
                return JSON.jsonDecode(str) as Hashtable;
            }
            catch (Exception)
            {
                return null;
            }
        }

       
        /// <summary>
        /// string转int
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static int ToInt(this string str)
        {
            try
            {
                if (str == null || str == "")
                {
                    return 0;
                }
                // Overflow and non-numeric text also give 0, so 0 cannot be told apart from a
                // failed parse.
                return int.Parse(str);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public static string Totable(this string str)
        {
            try
            {
                if (str == null || str == "")
                {
                    return "";
                }
                // Every colon becomes an equals sign: "{a:1}" gives "{a=1}".
                return str.Replace(':', '=');
            }
            catch (Exception)
            {
                return "";
            }
        }




        /// <summary>
        /// 16位,32位MD5加密
        /// </summary>
        /// <param name="password"></param>
        /// <param name="bit"></param>
        /// <returns></returns>
        public static string MD5Encrypt(this string password,int bit)
        {
            //创建对象md5
            MD5 md5 = new MD5CryptoServiceProvider();
            //开始加密
            byte[] md5array = md5.ComputeHash(Encoding.GetEncoding("gb2312").GetBytes(password));
            // The input is hashed as GB2312 bytes. Each of the 16 digest bytes becomes two
            // lowercase hex digits, 32 characters in all.
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < md5array.Length; i++)
            {
                sb.Append(md5array[i].ToString("x2"));
            }
            //16位和32位的MD5
            if (bit == 16)
                return sb.ToString().Substring(8, 16);
            else if (bit == 32)
                return sb.ToString();
            // bit 16 returns characters 8 to 23 of the 32-digit string, and any bit value other
            // than 16 or 32 returns an empty string.
            return string.Empty;
        }


        //判断是不是手机号
        public static bool IsTelephone(this string input)
        {
            // Exactly 11 digits starting with 13 to 19. A null input throws.
            return Regex.IsMatch(input, @"^(13|14|15|16|18|19|17)\d{9}$");
        }

        //判断是否是身份证格式
        public static bool IsIDCard(this string idCardNumber)
        {
            string CardNum = idCardNumber;
            bool verify = true;
            try
            {
                if (CardNum.Length != 18)
                {
                    return false;
                }
                long n = 0;
                // The first 17 characters must parse to at least 10^16, which rules out a leading
                // zero. The whole string must also parse once x or X becomes 0, so the last
                // character may be a digit or x.
                if (long.TryParse(CardNum.Remove(17), out n) == false
                || n < Math.Pow(10, 16) || long.TryParse(CardNum.Replace('x', '0').Replace('X', '0'), out n) == false)
                {
                    return false;
                }
                string address = "11x22x35x44x53x12x23x36x45x54x13x31x37x46x61x14x32x41x50x62x15x33x42x51x63x21x34x43x52x64x65x71x81x82x91";
                // The first two digits must occur in the fixed list. The x separators stop two
                // neighbouring entries from forming a false match.
                if (address.IndexOf(CardNum.Remove(2)) == -1)
                {
                    return false;
                }
                // Characters 7 to 14 are read as a date by inserting dashes, so 20050315 becomes
                // 2005-03-15. An impossible date such as 20050230 fails.
                string birth = CardNum.Substring(6, 8).Insert(6, "-").Insert(4, "-");
                DateTime time = new DateTime();
                if (DateTime.TryParse(birth, out time) == false)
                {
                    return false;
                }
                string[] arrVarifyCode = "1,0,x,9,8,7,6,5,4,3,2".Split(',');
                string[] Wi = "7,9,10,5,8,4,2,1,6,3,7,9,10,5,8,4,2".Split(',');
                char[] Ai = CardNum.Remove(17).ToCharArray();
                int sum = 0;
                // Each of the first 17 digits is multiplied by the matching Wi entry. The sum mod
                // 11 indexes arrVarifyCode, and the lower-cased 18th character must equal that
                // entry.
                for (int i = 0; i < 17; i++)
                {
                    sum += int.Parse(Wi[i]) * int.Parse(Ai[i].ToString());
                }
                int y = -1;
                Math.DivRem(sum, 11, out y);
                if (arrVarifyCode[y] != CardNum.Substring(17, 1).ToLower())
                {
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
                // Any exception, such as one from a null input, counts as invalid.
                verify = false;
            }
            return verify;
        }


        //邮编验证
        public static bool IsPostalcode(this string str)
        {
            return Regex.IsMatch(str, @"^\d{6}$", RegexOptions.Compiled);
        }

        /// <summary>
        /// 邮箱
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsEmail(this string str)
        {
            // Needs letters, digits, _, - or . on each side of @, ending in a dot and 2 to 4
            // letters.
            return Regex.IsMatch(str, @"^([A-Za-z0-9_\-\.])+\@([A-Za-z0-9_\-\.])+\.([A-Za-z]{2,4})$", RegexOptions.Compiled);
        }

        /// <summary>
        /// 密码
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsPassword(this string str)
        {
            // Only length is checked, so any six or more characters pass.
            if(str.Length >= 6)
            {
                return true;
            }
            else
            {
                return false;
            }
        }



        /// <summary>
        /// 用户名
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsUserName(this string str)
        {
            // 4 to 32 characters from letters, digits, underscore and hyphen.
            return Regex.IsMatch(str, @"^[a-zA-Z0-9_-]{4,32}$", RegexOptions.Compiled);
        }
    }
}
