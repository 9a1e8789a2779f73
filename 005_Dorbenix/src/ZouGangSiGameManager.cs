/*
 * Runs the tightrope game's flow. Start sets the camera mode and the timers, then after half a
 * second resets the score and starts the player moving. SetScore adds to the score and shows it;
 * GameOver opens the end panel.
 */
using UnityEngine;

/// <summary>
/// 走钢丝：开始行走、每前进一米加一分、失衡落下时结束游戏
/// </summary>
public class ZouGangSiGameManager : MonoBehaviour
{
    public static ZouGangSiGameManager Ins;

    public ZouGangSiPlayer player;
    public UIAction iAction;

    private int curScore;

    private void Awake()
    {
        Ins = this;
    }

    private void Start()
    {
        // 3D 透视游戏，相机跟随人物
        JALLERO.Stero.SteroController.gameType = 2;
        BVController.StartTime();
        BVController.ChangeTreatToCurrent();
        // 等人物的 Start 复位之后再开始行走
        Invoke("StartGame", 0.5f);
    }

    public void StartGame()
    {
        curScore = 0;
        iAction.SetScoreText(curScore.ToString());
        player.StartMove(true);
    }

    public void SetScore(int add)
    {
        curScore += add;
        iAction.SetScoreText(curScore.ToString());
    }

    public void GameOver()
    {
        iAction.OpenGameoverPanel("游戏结束");
    }
}
