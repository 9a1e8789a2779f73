/*
 * Supplies xLua with a blacklist filter. The delegate marked [BlackList] returns true for any
 * field, property, constructor or method whose type, parameter types or return type is Span<T> or
 * ReadOnlySpan<T>, so xLua leaves those members out of its generated bindings.
 */
using System;
using System.Linq;
using System.Reflection;
using XLua;

/// <summary>
/// 通过加上[BlackList]特性将不需要代码适配的反射成员加到这里来
/// 建议通过那些GenCodeMethod == false的方法或成员加到这里，减少根据这份文件生成的代码量
/// </summary>
internal static class XLuaUnityDefaultConfig {
    static bool IsSpanType(Type type)
    {
        // Only generic types reach the definition check; for example, Span<int> maps to Span<> and
        // matches.
        if (!type.IsGenericType) return false;
        var definition = type.GetGenericTypeDefinition();
        return definition == typeof(Span<>) || definition == typeof(ReadOnlySpan<>);
    }

    static bool IsSpanMember(MemberInfo memberInfo)
    {
        switch (memberInfo)
        {
            case FieldInfo field:
                return IsSpanType(field.FieldType);
            case PropertyInfo property:
                return IsSpanType(property.PropertyType);
            case ConstructorInfo ctor:
                return ctor.GetParameters().Any(p => IsSpanType(p.ParameterType));
            case MethodInfo method:
                return method.GetParameters().Any(p => IsSpanType(p.ParameterType)) || IsSpanType(method.ReturnType);
        }
        // Other member kinds, such as events or nested types, fall through to false.
        return false;
    }


    [BlackList]
    public static Func<MemberInfo, bool> SpanMembersFilter = IsSpanMember;
}
