/// <summary>
/// 登录时上传的设备信息 (sysInfo)
/// </summary>
public class UserSystem
{
    public string userID { get; set; }
    public string deviceModel { get; set; }
    public string deviceName { get; set; }
    public string deviceType { get; set; }
    public string deviceUniqueIdentifier { get; set; }
    public string systemMemorySize { get; set; }
    public string operatingSystem { get; set; }
}
