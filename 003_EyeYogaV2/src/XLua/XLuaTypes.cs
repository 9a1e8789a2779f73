/*
 * Shared types for the xLua bridge: flag enums that configure code generation and hotfixes, enums
 * holding Lua runtime constants, and delegates with the native signatures used to pass values
 * across the Lua stack. The Lua-facing enums carry the numbers of Lua's C API, so their values
 * must not be renumbered.
 */
using System;
using System.Runtime.InteropServices;

namespace XLua
{
    public enum GenFlag
    {
        No = 0,
        /// <summary>
        /// Obsolete with a warning only, so code that uses it still compiles.
        /// </summary>
        [Obsolete("use GCOptimizeAttribute instead")]
        GCOptimize = 1
    }

    /// <summary>
    /// The values are powers of two and combine with OR; for example, IgnoreProperty | Inline is
    /// 20.
    /// </summary>
    [Flags]
    public enum HotfixFlag
    {
        Stateless = 0,
        /// <summary>
        /// The true argument turns any use of this value into a compile error.
        /// </summary>
        [Obsolete("use xlua.util.state instead!", true)]
        Stateful = 1,
        ValueTypeBoxing = 2,
        IgnoreProperty = 4,
        IgnoreNotPublic = 8,
        Inline = 16,
        IntKey = 32,
        AdaptByDelegate = 64,
        IgnoreCompilerGenerated = 128,
        NoBaseProxy = 256
    }

    public enum LazyMemberTypes
    {
        Method = 0,
        FieldGet = 1,
        FieldSet = 2,
        PropertyGet = 3,
        PropertySet = 4,
        Event = 5
    }

    public enum LuaGCOptions
    {
        LUA_GCSTOP = 0,
        LUA_GCRESTART = 1,
        LUA_GCCOLLECT = 2,
        LUA_GCCOUNT = 3,
        LUA_GCCOUNTB = 4,
        LUA_GCSTEP = 5,
        LUA_GCSETPAUSE = 6,
        LUA_GCSETSTEPMUL = 7
    }

    public enum LuaThreadStatus
    {
        LUA_RESUME_ERROR = -1,
        LUA_OK = 0,
        LUA_YIELD = 1,
        LUA_ERRRUN = 2,
        LUA_ERRSYNTAX = 3,
        LUA_ERRMEM = 4,
        LUA_ERRERR = 5
    }

    /// <summary>
    /// Declared out of numeric order; the values are Lua's type tags, so only the numbers matter
    /// when casting from the native int.
    /// </summary>
    public enum LuaTypes
    {
        LUA_TNONE = -1,
        LUA_TNIL = 0,
        LUA_TNUMBER = 3,
        LUA_TSTRING = 4,
        LUA_TBOOLEAN = 1,
        LUA_TTABLE = 5,
        LUA_TFUNCTION = 6,
        LUA_TUSERDATA = 7,
        LUA_TTHREAD = 8,
        LUA_TLIGHTUSERDATA = 2
    }

    /// <summary>
    /// Both receive a native Lua state pointer and a stack index that identifies the value to
    /// examine.
    /// </summary>
    public delegate object ObjectCast(IntPtr L, int idx, object target);

    public delegate bool ObjectCheck(IntPtr L, int idx);

    /// <summary>
    /// PackAsTable is the flag set on PushAsTableStruct in the test types.
    /// </summary>
    [Flags]
    public enum OptimizeFlag
    {
        Default = 0,
        PackAsTable = 1
    }

    /// <summary>
    /// Exposes the wrapped object through Target.
    /// </summary>
    public interface RawObject
    {
        object Target { get; }
    }
}

namespace XLua.LuaDLL
{
    /// <summary>
    /// Cdecl lets native Lua call this delegate as a C function; as with Lua C functions, the int
    /// result is the number of values returned.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate int lua_CSFunction(IntPtr L);
}

namespace XLua.TemplateEngine
{
    /// <summary>
    /// Separates template code, evaluated expressions and literal text.
    /// </summary>
    public enum TokenType
    {
        Code = 0,
        Eval = 1,
        Text = 2
    }
}
