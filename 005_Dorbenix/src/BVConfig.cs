/// <summary>
/// 设备与立体模式的取值（与 JALLERO.Stero.SteroController 的 int 字段比较）
/// </summary>
public static class BVConfig
{
    /// <summary>
    /// SteroController.deviceType：0 非三方设备（普通 2D 屏）
    /// </summary>
    public static class DeviceType
    {
        public const int Dev2D = 0;
    }

    /// <summary>
    /// SteroController.steroType：1 红青，2 红蓝
    /// </summary>
    public static class SteroType
    {
        public const int Red = 1;
        public const int Blue = 2;
    }
}
