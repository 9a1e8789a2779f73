/*
 * Test types for xLua: delegates and an interface marked CSharpCallLua, plus an enum and structs
 * exposed to Lua, two of which carry GCOptimize.
 */
using System;
using UnityEngine;
using XLua;

namespace XLuaTest
{
    [CSharpCallLua]
    public delegate void ArrayAccess(Array arr);

    [CSharpCallLua]
    public delegate MyStruct CustomValueTypeParam(MyStruct p);

    /// <summary>
    /// A value type passed to and from Lua through CustomValueTypeParam.
    /// </summary>
    public struct MyStruct
    {
    }

    [CSharpCallLua]
    public delegate decimal DecimalParam(decimal p);

    [CSharpCallLua]
    public delegate MyEnum EnumParam(MyEnum p);

    /// <summary>
    /// An interface marked CSharpCallLua whose exchange method receives an array.
    /// </summary>
    [CSharpCallLua]
    public interface IExchanger
    {
        void exchange(Array arr);
    }

    [CSharpCallLua]
    public delegate int IntParam(int p);

    [LuaCallCSharp]
    public enum MyEnum
    {
        E1 = 0,
        E2 = 1
    }

    /// <summary>
    /// Marked both for Lua access and for GC optimisation; it holds a single byte field.
    /// </summary>
    [GCOptimize]
    [LuaCallCSharp]
    public struct Pedding
    {
        public byte c;
    }

    /// <summary>
    /// PackAsTable is set on this struct's GCOptimize attribute.
    /// </summary>
    [GCOptimize(OptimizeFlag.PackAsTable)]
    public struct PushAsTableStruct
    {
        public int x;
        public int y;
    }

    [CSharpCallLua]
    public delegate Vector3 Vector3Param(Vector3 p);
}
