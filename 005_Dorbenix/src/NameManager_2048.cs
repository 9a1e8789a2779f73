using UnityEngine;

/// <summary>
/// 游戏中物体的 名称 全部在这里，便于修改
/// </summary>
public class NameManager_2048{

    #region Canvas
    /// <summary>
    /// 所有UI的总画布
    /// </summary>
    public const string CANVAS = "Canvas";
    /// <summary>
    /// 屏幕渐变背景
    /// </summary>
    public const string SCREEN_FADER = "PanelScreenFaderImage";
    /// <summary>
    /// 主界面
    /// </summary>
    public const string PANEL_MAIN = "PanelMain";
    /// <summary>
    /// 主界面背景
    /// </summary>
    public const string BACKGROUND = "Background";
    /// <summary>
    /// 当前分数
    /// </summary>
    public const string TXT_SCORE = "TextScore";
    /// <summary>
    /// 最好成绩
    /// </summary>
    public const string TXT_RECORD = "TextRecord";
    /// <summary>
    /// 游戏结束界面
    /// 
    /// 默认处于隐藏状态，由 GameManager 负责控制
    /// </summary>
    public const string PANEL_OVER = "PanelOver";
    /// <summary>
    /// 登录 界面
    /// </summary>
    public const string PANEL_LOGIN = "PanelLogin";
    /// <summary>
    /// 保存分数的 按钮
    /// </summary>
    public const string BTN_SAVESCORE = "ButtonSave";
    /// <summary>
    /// 登录界面 弹出框
    /// </summary>
    public const string PANEL_LOGIN_DIALOG = "PanelDialog";
    /// <summary>
    /// 菜单面板
    /// </summary>
    public const string PANEL_MENU = "PanelMenu";
    #endregion
}
