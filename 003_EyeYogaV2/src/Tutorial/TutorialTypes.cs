/*
 * Sample types for xLua: ICalc and TestEnum carry LuaCallCSharp, while Param1 is a plain struct.
 */
using XLua;

namespace Tutorial
{
    [LuaCallCSharp]
    public interface ICalc
    {
        int add(int a, int b);
    }

    public struct Param1
    {
        public int x;
        public string y;
    }

    [LuaCallCSharp]
    public enum TestEnum
    {
        E1 = 0,
        E2 = 1
    }
}
