/*
 * Loads UI components as prefabs from asset bundles and reaches them through their LuaCompontent.
 * Each component is cached by name, so later requests reactivate and re-initialise the same
 * instance. The "debugger" component is preprocessed first: a marker in its message text chooses
 * an icon and is cut from the shown text. "rank" is never cached and its bundle is unloaded before
 * each load, so every request builds a new instance. A timer instance is tracked separately in
 * timerOBJ and shown or hidden outside the cache.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using EyeYogaV2.Bahaviour;
using UnityEngine;
using Object = UnityEngine.Object;

namespace EyeYogaV2.Engine
{
    public class ComponentManager : MonoBehaviour
    {

        /// <summary>
        /// 显示自定义组件
        /// </summary>
        /// <param name="componentName">组件名</param>
        /// <param name="sets">组件参数设置</param>
        /// <returns></returns>
        public static LuaCompontent LoadComponent(string componentName,  Dictionary<string, object> sets = null)
        {
            // For "debugger", sets must contain a "msg" string. The markers are checked in a fixed
            // order: warning, then tip, then confirm. The first one found sets the icon, and
            // everything up to and including that marker is cut from the message. Example:
            // "abc提示：saved" becomes "saved" with icon "tishi".
            if (componentName == "debugger")
            {
                string msg = sets["msg"] as string;
                // A caller-supplied "icon" skips the marker handling and leaves the message as it
                // is. Text with none of the three markers ends with no icon key.
                if (!sets.ContainsKey("icon"))
                {
                    if (msg.Contains("警告："))
                    {
                        int index = msg.IndexOf("警告：");
                        if (index != -1)
                        {
                            int len = "警告：".Length;
                            string newmsg = msg.Substring(index + len);
                            sets["msg"] = newmsg;
                        }
                        sets.Add("icon", "jingao");
                    }
                    else if (msg.Contains("提示："))
                    {
                        int index = msg.IndexOf("提示：");
                        if (index != -1)
                        {
                            int len = "提示：".Length;
                            string newmsg = msg.Substring(index + len);
                            sets["msg"] = newmsg;
                        }
                        sets.Add("icon", "tishi");
                    }
                    else if (msg.Contains("确认："))
                    {
                        int index = msg.IndexOf("确认：");
                        if (index != -1)
                        {
                            int len = "确认：".Length;
                            string newmsg = msg.Substring(index + len);
                            sets["msg"] = newmsg;
                        }
                        sets.Add("icon", "queren");
                    }
                }
            }

            try
            {
                LuaCompontent component;
                // A cached instance is reactivated and given the new settings, so Init runs again
                // on an object that was already initialised.
                if (compontents.ContainsKey(componentName))
                {
                    component = compontents[componentName].GetComponent<LuaCompontent>();
                    component.gameObject.SetActive(true);
                    component.Init(sets);
                }
                else
                {
                    component = LoadLuaComponent(componentName);
                    component.Init(sets);
                    // "rank" is left out of the cache, so every request instantiates a fresh copy
                    // and RemoveComponent has nothing to remove for it.
                    if (componentName != "rank")
                    {
                        compontents.Add(componentName, component);
                    }
                }
                return component;
            }
            catch (Exception ex)
            {
                // Logs the failure and rethrows the original exception, so callers still receive
                // it.
                Debug.LogError("加载组件失败：" + ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// 移除组件
        /// </summary>
        /// <param name="componentName"></param>
        public static void RemoveComponent(string componentName)
        {
            // The entry is removed before the object is destroyed, so the next LoadComponent for
            // this name builds a new instance. Unknown names are ignored.
            if (compontents.ContainsKey(componentName))
            {
                LuaCompontent com = compontents[componentName];
                compontents.Remove(componentName);
                GameObject.Destroy(com.gameObject);
            }
        }


        /// <summary>
        /// Instances keyed by component name; only LoadComponent adds to it.
        /// </summary>
        private static Dictionary<string, LuaCompontent> compontents = new Dictionary<string, LuaCompontent>();


        /// <summary>
        /// Builds the prefab path from the component name, instantiates the prefab and returns its
        /// LuaCompontent without calling Init.
        /// </summary>
        private static LuaCompontent LoadLuaComponent(string componentName)
        {
            string abPath = "Assets/Res/Prefabs/Components/" + componentName + ".prefab";
            if (componentName == "rank")
            {
                BundleUnit.UnLoadBundleWithBundleName(BundleUnit.GetBundleNames(abPath));
            }
            GameObject go = GameObject.Instantiate(BundleUnit.LoadBundle<GameObject>(abPath));
            // Every load of "timer", whether through LoadComponent or ShowTimer, replaces the
            // reference held in timerOBJ.
            if (componentName == "timer")
            {
                timerOBJ = go;
            }
            return go.GetComponent<LuaCompontent>();
        }

        /// <summary>
        /// 获取组件资源路径
        /// </summary>
        /// <returns></returns>
        public static string GetAssetsPath()
        {
            return Application.streamingAssetsPath + "/Components";
        }

        /// <summary>
        /// Example: "timer" gives the streaming assets folder followed by
        /// "/Components/timer.unity3d".
        /// </summary>
        public static string GetComponentAssetPath(string componentName)
        {
            return GetAssetsPath() + "/" + componentName + ".unity3d";
        }

        #region Timer

        /// <summary>
        /// Set by LoadLuaComponent whenever "timer" is instantiated; ShowTimer and HideTimer act on
        /// it.
        /// </summary>
        public static GameObject timerOBJ;


        /// <summary>
        /// An existing timer instance is reused; a new one is created only when none exists.
        /// </summary>
        public static void ShowTimer()
        {
            if (timerOBJ != null)
            {
                timerOBJ.SetActive(true);
                return;
            }
            // The new instance is neither added to the component cache nor initialised with
            // settings.
            LoadLuaComponent( "timer").gameObject.SetActive(true);
        }

        /// <summary>
        /// Does nothing until a timer has been loaded.
        /// </summary>
        public static void HideTimer()
        {
            if (timerOBJ != null)
            {
                timerOBJ.SetActive(false);
            }
        }
        #endregion
    }
}
