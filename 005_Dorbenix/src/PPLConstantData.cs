using UnityEngine;
using DG.Tweening;

/// <summary>
/// 常量数据
/// </summary>
public class PPLConstantData
{
    /// <summary>
    /// The width.
    /// </summary>
	public static float width = 480;

    /// <summary>
    /// The height.
    /// </summary>
	public static float height = 800;

    /// <summary>
    /// The radius.
    /// </summary>
	public static float radius = 27;

    /// <summary>
    /// The rows.
    /// </summary>
    public static int rows = 15;

    /// <summary>
    /// The cols.
    /// </summary>
    public static int cols = 8;

    /// <summary>
    /// The rows in data.
    /// </summary>
    public static int rowsInData = 10;
    /// <summary>
    /// The cols in data.
    /// </summary>
    public static int colsInData = 8;

    /// <summary>
    /// The shooting minimum and maximum angle.
    /// </summary>
    public static float shootingMinAngle = 15f;
    public static float shootingMaxAngle = 165f;

    /// <summary>
    /// The speed of the bubble.
    /// </summary>
    public static float bubbleSpeed = 20;

    /// <summary>
    /// 历史最高纪录
    /// </summary>
    /// <value>The highest score.</value>
    public static int HighestScore
    {
        get
        {
            // Stored under "PPLHighestScore" and 0 on first run. Every read and write goes
            // straight to PlayerPrefs, so changing rows or cols elsewhere in this class also
            // changes board size.
            return PlayerPrefs.GetInt("PPLHighestScore", 0);
        }
        set
        {
            PlayerPrefs.SetInt("PPLHighestScore", value);
        }
    }
}
