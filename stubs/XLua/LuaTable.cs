// Stand-in for XLua's LuaBase, LuaTable and LuaFunction (see LuaEnv.cs): references to Lua values
// held by C#, backed by MoonSharp.
using System;
using System.Collections.Generic;
using System.Linq;
using MoonSharp.Interpreter;

namespace XLua
{
    public abstract class LuaBase : IDisposable
    {
        protected readonly LuaEnv luaEnv;

        internal abstract DynValue Value { get; }

        protected LuaBase(LuaEnv luaEnv)
        {
            this.luaEnv = luaEnv;
        }

        /// <summary>
        /// This stub releases nothing, unlike XLua, where Dispose frees the reference that keeps
        /// the Lua value alive.
        /// </summary>
        public virtual void Dispose()
        {
        }
    }

    public class LuaTable : LuaBase
    {
        internal readonly Table table;

        internal LuaTable(LuaEnv luaEnv, Table table) : base(luaEnv)
        {
            this.table = table;
        }

        internal override DynValue Value
        {
            get { return DynValue.NewTable(table); }
        }

        public void Set<TKey, TValue>(TKey key, TValue value)
        {
            table.Set(luaEnv.ToLua(key), luaEnv.ToLua(value));
        }

        /// <summary>Reads a key through the metatable's __index, as Lua does.</summary>
        public TValue Get<TValue>(string key)
        {
            return (TValue)luaEnv.ToObject(Lookup(DynValue.NewString(key)), typeof(TValue));
        }

        public TValue Get<TKey, TValue>(TKey key)
        {
            return (TValue)luaEnv.ToObject(Lookup(luaEnv.ToLua(key)), typeof(TValue));
        }

        public void Get<TKey, TValue>(TKey key, out TValue value)
        {
            value = Get<TKey, TValue>(key);
        }

        public void SetMetaTable(LuaTable metaTable)
        {
            table.MetaTable = metaTable == null ? null : metaTable.table;
        }

        private DynValue Lookup(DynValue key)
        {
            Table current = table;
            while (current != null)
            {
                DynValue value = current.RawGet(key);
                if (value != null && !value.IsNil())
                {
                    return value;
                }
                // Only a table-valued __index is followed. A function __index ends the lookup with
                // nil here, while XLua's Get reads through the Lua API's metamethod-aware get and
                // calls it.
                DynValue index = current.MetaTable == null ? null : current.MetaTable.RawGet("__index");
                if (index == null || index.Type != DataType.Table)
                {
                    break;
                }
                current = index.Table;
            }
            return DynValue.Nil;
        }
    }

    public class LuaFunction : LuaBase
    {
        private readonly DynValue function;

        internal LuaFunction(LuaEnv luaEnv, DynValue function) : base(luaEnv)
        {
            this.function = function;
        }

        internal override DynValue Value
        {
            get { return function; }
        }

        public object[] Call(params object[] args)
        {
            return luaEnv.ToObjects(function.Function.OwnerScript.Call(function, args.Select(luaEnv.ToLua).ToArray()));
        }
    }
}
