/*
 * Hosts a Lua script whose lifecycle is driven by explicit Init and UnInit calls rather than by
 * Awake. The first Init builds a private table over a static LuaEnv and caches the Init, Update,
 * OnRenderImage and OnDestroy handlers. Later calls only reapply settings and rerun the Lua Init.
 * Until isRun is set, Update does nothing and rendering passes the image through unchanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using XLua;

namespace EyeYogaV2.Bahaviour
{
    [LuaCallCSharp(XLua.GenFlag.No)]
    public class LuaCompontent : MonoBehaviour
    {
        public TextAsset scriptFile;

        internal static LuaEnv luaEnv = new LuaEnv();
        internal static float lastGCTime = 0;
        internal const float GCInterval = 1;//1 second
        private Action luaInit;
        private Action luaUpdate;
        private Action<RenderTexture, RenderTexture> luaOnRenderImage;
        private Action luaOnDestroy;
        private LuaTable scriptEnv;
        private bool isRun = false;
        private bool isInit;
        /// <summary>
        /// sets may be null. Its entries are written into scriptEnv on every call, before the Lua
        /// Init runs, so repeated calls can change script values.
        /// </summary>
        public void Init(Dictionary<string, object> sets)
        {
            if (!isInit)
            {

                scriptEnv = luaEnv.NewTable();
                LuaTable meta = luaEnv.NewTable();
                meta.Set("__index", luaEnv.Global);
                scriptEnv.SetMetaTable(meta);
                meta.Dispose();

                scriptEnv.Set("self", this);
                luaEnv.DoString(scriptFile.text, scriptFile.name, scriptEnv);

                scriptEnv.Get("Init", out luaInit);
                scriptEnv.Get("Update", out luaUpdate);
                scriptEnv.Get("OnRenderImage", out luaOnRenderImage);
                scriptEnv.Get("OnDestroy", out luaOnDestroy);
                isInit = true;
            }

            if (sets != null)
            {
                foreach (var item in sets)
                {
                    scriptEnv.Set(item.Key, item.Value);
                }
            }
            if (luaInit != null)
            {
                luaInit();
            }
            isRun = true;
        }

        public void UnInit()
        {
            isInit = false;
            isRun = false;
            // Runs the Lua OnDestroy and disposes scriptEnv. Because isInit is cleared, the next
            // Init builds a fresh table.
            OnDestroy();
        }

        void Update()
        {
            if (!isRun)
            {
                return;
            }
            if (luaUpdate != null)
            {
                luaUpdate();
            }
            // Ticks its own luaEnv but uses LuaBehaviour's static timestamp, so both component
            // types share one once-per-second window.
            if (Time.time - LuaBehaviour.lastGCTime > GCInterval)
            {
                luaEnv.Tick();
                LuaBehaviour.lastGCTime = Time.time;
            }
        }

        void OnRenderImage(RenderTexture sourceTexture, RenderTexture destTexture)
        {
            if (luaOnRenderImage == null || !isRun)
            {
                // Blit copies source to destination so the camera output still appears when no Lua
                // effect is running.
                Graphics.Blit(sourceTexture, destTexture);
                return;
            }
            luaOnRenderImage(sourceTexture, destTexture);

        }
        void OnDestroy()
        {
            if (luaOnDestroy != null)
            {
                luaOnDestroy();
            }
            luaOnDestroy = null;
            luaUpdate = null;
            // Disposal errors are swallowed, for example when Init never ran and scriptEnv is
            // null.
            try
            {
                scriptEnv.Dispose();
            }
            catch (Exception)
            {
            }
        }
    }
}
