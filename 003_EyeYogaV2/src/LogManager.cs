using UnityEngine;

/// <summary>
/// 日志: 登录后给日志标上用户
/// </summary>
public class LogManager
{
    public static LogManager Instance = new LogManager();

    public string UserID { get; private set; }

    public void SetUserID(string userID)
    {
        UserID = userID;
        Debug.Log("LogManager user : " + userID);
    }
}
