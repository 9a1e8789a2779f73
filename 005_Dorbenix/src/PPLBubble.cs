using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 泡泡：颜色类型
/// </summary>
public class PPLBubble : MonoBehaviour
{
    /// <summary>
    /// The bubble colours; None is no colour.
    /// </summary>
    public enum Type { None, Color1, Color2, Color3, Color4, Color5, Color6, Color7, Color8 }

    /// <summary>
    /// The type.
    /// </summary>
    public Type type;

    /// <summary>
    /// 关卡字符转颜色：'0'-'7' 为 Color1-Color8，其它为 None
    /// </summary>
    public static Type CharToType(char c)
    {
        if (c >= '0' && c <= '7')
        {
            return Type.Color1 + (c - '0');
        }
        return Type.None;
    }

    /// <summary>
    /// 从给出的颜色中随机取一个；没有颜色时从八种颜色中随机取
    /// </summary>
    public static Type GetRandomColorFromList(List<Type> types)
    {
        if (types == null || types.Count == 0)
        {
            return Type.Color1 + Random.Range(0, 8);
        }
        return types[Random.Range(0, types.Count)];
    }
}
