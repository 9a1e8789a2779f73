/*
 * Turns the platform name held in a static string into a numeric model code.
 */
using EyeYogaV2.Bahaviour;
using UnityEngine;
using UnityEngine.Networking;
using Object = UnityEngine.Object;

namespace EyeYogaV2.Engine
{
    public class ApplicationManager : MonoBehaviour
    {
        public static string paltform = "windows";

        /// <summary>
        /// "windows" gives 1, "android" 2 and "ios" 3. The match is exact and case-sensitive, so
        /// any other value, such as "Android", falls back to 1.
        /// </summary>
        public static int model
        {
            get
            {
                if (paltform == "windows")
                {
                    return 1;
                }
                if (paltform == "android")
                {
                    return 2;
                }
                if (paltform == "ios")
                {
                    return 3;
                }
                return 1;
            }
        }

        
    }
}
