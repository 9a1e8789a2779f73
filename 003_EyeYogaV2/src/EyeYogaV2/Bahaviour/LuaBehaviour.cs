/*
 * Runs a Lua script as a Unity component. Awake loads the script from an assigned TextAsset, or
 * from a file under the current scene's assets path, and runs it in a private table. Awake,
 * OnEnable, Start, Update and OnDestroy are then forwarded to Lua functions of those names when
 * the script defines them. All instances share one static LuaEnv and one GC throttle timestamp.
 */
using JALLERO.Stero;
using System;
using System.IO;
using UnityEngine;
using XLua;

namespace EyeYogaV2.Bahaviour
{
    [LuaCallCSharp(XLua.GenFlag.No)]
    public class LuaBehaviour : MonoBehaviour
    {
        public TextAsset scriptFile;
        public string scriptPath;
        [Serializable]
        public class BehaviourSets
        {
            public string key;
            public string value;
        }
        public BehaviourSets[] behaviourSets;

        internal static LuaEnv luaEnv = new LuaEnv();
        internal static float lastGCTime = 0;
        internal const float GCInterval = 1;//1 second
        private Action luaStart;
        private Action luaUpdate;
        private Action luaOnDestroy;
        private Action luaOnEnable;
        private LuaTable scriptEnv;

        void Awake()
        {
            // Globals the script defines land in scriptEnv, while the __index metatable lets reads
            // of unknown names fall through to the shared globals. The temporary meta handle is
            // released once it is attached.
            scriptEnv = luaEnv.NewTable();
            LuaTable meta = luaEnv.NewTable();
            meta.Set("__index", luaEnv.Global);
            scriptEnv.SetMetaTable(meta);
            meta.Dispose();

            // self is set before the chunk runs so top-level script code can already reach this
            // component.
            scriptEnv.Set("self", this);
            if (scriptFile != null)
            {
                luaEnv.DoString(scriptFile.text, scriptFile.name, scriptEnv);
            }
            else
            {
                string path = EyeYogaV2.Engine.SceneManager.GetCurrentSceneAssetsPath() + "/" + scriptPath;
                string luaContent = File.ReadAllText(path);
                int slash = scriptPath.LastIndexOf('/');
                // Used only as the chunk name for Lua messages, and it keeps the slash:
                // "ui/menu.lua" gives "/menu.lua".
                string name = slash >= 0 ? scriptPath.Substring(slash) : scriptPath;
                luaEnv.DoString(luaContent, name, scriptEnv);
            }
            // Inspector pairs are written after the chunk runs, so they override script globals of
            // the same name and are visible to the Lua Awake.
            for (int i = 0; i < behaviourSets.Length; i++)
            {
                scriptEnv.Set(behaviourSets[i].key, behaviourSets[i].value);
            }
            Action luaAwake = scriptEnv.Get<Action>("Awake");
            // Handlers are fetched here because Unity calls OnEnable and Start after Awake. A
            // missing Lua function leaves the field null and its call is skipped.
            scriptEnv.Get("Start", out luaStart);
            scriptEnv.Get("Update", out luaUpdate);
            scriptEnv.Get("OnEnable", out luaOnEnable);
            scriptEnv.Get("OnDestroy", out luaOnDestroy);

            if (luaAwake != null)
            {
                luaAwake();
            }
        }
        void Start()
        {
            if (luaStart != null)
            {
                luaStart();
            }

        }
        void OnEnable()
        {
            if (luaOnEnable != null)
            {
                luaOnEnable();
            }
        }
        void Update()
        {
            if (luaUpdate != null)
            {
                luaUpdate();
            }
            // The static lastGCTime limits Tick to about once per second across all instances
            // together.
            if (Time.time - LuaBehaviour.lastGCTime > GCInterval)
            {
                luaEnv.Tick();
                LuaBehaviour.lastGCTime = Time.time;
            }
        }
        void OnDestroy()
        {

            try
            {
                if (luaOnDestroy != null)
                {
                    luaOnDestroy();
                }
                luaOnDestroy = null;
                luaUpdate = null;
                luaStart = null;
                scriptEnv.Dispose();
                scriptEnv = null;
            }
            catch (System.Exception ex)
            {
                Debug.LogError(ex);
            }
        }
    }
}
