using UnityEngine;

/// <summary>
/// 关卡数据.
/// </summary>
public class PPLLevelData {
	/// <summary>
	/// The data.
	/// </summary>
	public char[,] data;
}
