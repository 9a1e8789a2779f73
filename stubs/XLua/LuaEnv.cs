// Stand-in for XLua (Tencent's Lua binding for Unity: LuaEnv, LuaTable, LuaFunction). The Lua
// interpreter behind it is MoonSharp (NuGet). As in XLua, a LuaEnv has the globals `CS` (C# types
// by full name, e.g. CS.UnityEngine.Debug.Log) and `typeof` (the System.Type of such a type), and
// C# objects set into a table are reachable from Lua with their members.
// XLua's enums and attributes (HotfixFlag, GenFlag, LuaCallCSharp, Hotfix...) are the program's
// own source under 003_EyeYogaV2/src/XLua/.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using MoonSharp.Interpreter;
using MoonSharp.Interpreter.Interop;

namespace XLua
{
    public class LuaEnv : IDisposable
    {
        internal readonly Script script;

        public LuaTable Global { get; private set; }

        // MoonSharp finds UnityEngine types, so its scripts load through its Unity loader (from
        // Resources), which looks for "UnityEngine.Resources, UnityEngine": the engine stand-in.
        static LuaEnv()
        {
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) => new AssemblyName(e.Name).Name == "UnityEngine" ? typeof(UnityEngine.Resources).Assembly : null;
        }

        public LuaEnv()
        {
            UserData.RegistrationPolicy = InteropRegistrationPolicy.Automatic;
            script = new Script();
            // A Lua function passed where C# takes a callback (button.onClick:AddListener(f)).
            foreach (Type callback in CallbackTypes)
            {
                Script.GlobalOptions.CustomConverters.SetScriptToClrCustomConversion(DataType.Function, callback, value => MakeDelegate(value, callback));
            }
            Global = new LuaTable(this, script.Globals);
            script.Globals["CS"] = NamespaceTable("");
            script.Globals["typeof"] = DynValue.NewCallback((context, args) =>
            {
                var descriptor = args[0].UserData?.Descriptor as StandardUserDataDescriptor;
                return descriptor == null ? DynValue.Nil : UserData.Create(descriptor.Type);
            });
        }

        private static readonly Type[] CallbackTypes =
        {
            typeof(Action), typeof(UnityEngine.Events.UnityAction), typeof(UnityEngine.Events.UnityAction<bool>),
            typeof(UnityEngine.Events.UnityAction<float>), typeof(UnityEngine.Events.UnityAction<int>), typeof(UnityEngine.Events.UnityAction<string>)
        };

        public LuaTable NewTable()
        {
            return new LuaTable(this, new Table(script));
        }

        /// <summary>Runs a chunk; env (when given) is the chunk's global table. Returns the chunk's results.</summary>
        public object[] DoString(string chunk, string chunkName = "chunk", LuaTable env = null)
        {
            DynValue result = script.DoString(chunk, env?.table, chunkName);
            return ToObjects(result);
        }

        /// <summary>XLua frees released references here; the managed interpreter has nothing to free.</summary>
        public void Tick()
        {
        }

        public void Dispose()
        {
        }

        internal object[] ToObjects(DynValue result)
        {
            if (result.Type == DataType.Tuple)
            {
                return result.Tuple.Select(ToObject).ToArray();
            }
            if (result.IsNil())
            {
                return null;
            }
            return new[] { ToObject(result) };
        }

        internal object ToObject(DynValue value)
        {
            switch (value.Type)
            {
                case DataType.Table:
                    return new LuaTable(this, value.Table);
                case DataType.Function:
                    return new LuaFunction(this, value);
                default:
                    return value.ToObject();
            }
        }

        internal DynValue ToLua(object value)
        {
            if (value is LuaBase luaBase)
            {
                return luaBase.Value;
            }
            if (value is Type type)
            {
                return UserData.Create(type);
            }
            return DynValue.FromObject(script, value);
        }

        /// <summary>A Lua value as a C# value of the given type; a Lua function becomes a delegate of that type.</summary>
        internal object ToObject(DynValue value, Type type)
        {
            if (value == null || value.IsNil())
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type == typeof(LuaTable) && value.Type == DataType.Table)
            {
                return new LuaTable(this, value.Table);
            }
            if (type == typeof(LuaFunction) && value.Type == DataType.Function)
            {
                return new LuaFunction(this, value);
            }
            if (typeof(Delegate).IsAssignableFrom(type) && value.Type == DataType.Function)
            {
                return MakeDelegate(value, type);
            }
            if (type == typeof(object))
            {
                return ToObject(value);
            }
            return value.ToObject(type);
        }

        private static readonly MethodInfo CallMethod = typeof(LuaEnv).GetMethod(nameof(CallForDelegate), BindingFlags.NonPublic | BindingFlags.Instance);

        private object CallForDelegate(DynValue function, object[] args, Type returnType)
        {
            DynValue result = function.Function.OwnerScript.Call(function, args.Select(ToLua).ToArray());
            if (returnType == typeof(void))
            {
                return null;
            }
            if (result.Type == DataType.Tuple)
            {
                result = result.Tuple.Length > 0 ? result.Tuple[0] : DynValue.Nil;
            }
            return ToObject(result, returnType);
        }

        private Delegate MakeDelegate(DynValue function, Type delegateType)
        {
            MethodInfo invoke = delegateType.GetMethod("Invoke");
            ParameterExpression[] parameters = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
            Expression call = Expression.Call(Expression.Constant(this), CallMethod,
                Expression.Constant(function),
                Expression.NewArrayInit(typeof(object), parameters.Select(p => Expression.Convert(p, typeof(object)))),
                Expression.Constant(invoke.ReturnType, typeof(Type)));
            Expression body = invoke.ReturnType == typeof(void) ? call : Expression.Convert(call, invoke.ReturnType);
            return Expression.Lambda(delegateType, body, parameters).Compile();
        }

        /// <summary>CS.a.b.C: a table whose missing keys resolve to C# types or deeper namespaces.</summary>
        private DynValue NamespaceTable(string path)
        {
            var table = new Table(script);
            var meta = new Table(script);
            meta["__index"] = DynValue.NewCallback((context, args) =>
            {
                string name = args[1].CastToString();
                string full = path.Length == 0 ? name : path + "." + name;
                Type type = FindType(full);
                DynValue result = type != null ? UserData.CreateStatic(type) : NamespaceTable(full);
                args[0].Table.Set(name, result);
                return result;
            });
            table.MetaTable = meta;
            return DynValue.NewTable(table);
        }

        private static Type FindType(string fullName)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(fullName);
                if (type != null)
                {
                    return type;
                }
            }
            return null;
        }
    }
}
