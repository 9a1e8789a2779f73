using UnityEngine;

/// <summary>
/// 跑酷赛道的一段（ThemeZone.prefabList 的元素类型；跑酷玩法不在本程序中）
/// </summary>
public class TrackSegment : MonoBehaviour
{
}
