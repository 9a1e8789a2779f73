using System;

namespace XLua
{
    /// <summary>
    /// Marks a type whose methods can be replaced from Lua (hotfix).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public class HotfixAttribute : Attribute
    {
        public HotfixFlag Flag { get; private set; }

        public HotfixAttribute(HotfixFlag flag = HotfixFlag.Stateless)
        {
            Flag = flag;
        }
    }

    /// <summary>
    /// Marks a type that Lua code calls, so that bindings are generated for it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Enum | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface | AttributeTargets.Delegate)]
    public class LuaCallCSharpAttribute : Attribute
    {
        public GenFlag Flag { get; private set; }

        public LuaCallCSharpAttribute(GenFlag flag = GenFlag.No)
        {
            Flag = flag;
        }
    }

    /// <summary>
    /// Marks a delegate or interface through which C# calls Lua functions.
    /// </summary>
    [AttributeUsage(AttributeTargets.Delegate | AttributeTargets.Interface)]
    public class CSharpCallLuaAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a struct that is passed to Lua without boxing.
    /// </summary>
    [AttributeUsage(AttributeTargets.Struct)]
    public class GCOptimizeAttribute : Attribute
    {
        public OptimizeFlag Flag { get; private set; }

        public GCOptimizeAttribute(OptimizeFlag flag = OptimizeFlag.Default)
        {
            Flag = flag;
        }
    }

    /// <summary>
    /// Marks a member list or filter whose members get no generated bindings.
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Field | AttributeTargets.Method | AttributeTargets.Property)]
    public class BlackListAttribute : Attribute
    {
    }
}
