/*
 * Static tuning values that any script reads without an instance.
 */
using UnityEngine;

public class ConstOfGame : MonoBehaviour
{
    public static float btnSize = 60;//球杆按钮
    public static float btnPositonY = 400;
    public static float rotationStep = 0.1f;
    public static float rotationAiStep = 1f;
    public static Vector3 CUEBALL_POSITION = new Vector3(0f, 0.98f, -8);
    public static int kitBallNum = 0;
    public static float MAX_SPEED = 50;
    public static float miniMapScale = 2;
    public static float MAX_ROTATION_X = 77;
    /// <summary>
    /// Static initializers run once, so the screen width is read only when the type first loads; a
    /// 1600-pixel-wide screen gives 4*1600/800 = 8.
    /// </summary>
    public static float SCALEX = 4 * Screen.width / 800f;
    public static float SCALEY = 4 * Screen.height / 480f;
}
