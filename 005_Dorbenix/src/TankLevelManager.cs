/*
 * Holds one level's player tank and enemy tanks. It reports a loss when the player tank is
 * destroyed and a win once every enemy has been destroyed, and it adds score for each enemy, all
 * through callbacks set by the game manager. On creation it also rebinds the shared fire button to
 * this level's player tank.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TankLevelManager : MonoBehaviour
{
    [SerializeField]
    public TankController playerTank;//玩家
    [SerializeField]
    private TankAI[] aiTanks;//敌军

    System.Action<bool> _resultCallBack;
    System.Action _addScoreCallBack;
    void Awake()
    {
        UIFrame.dirtyObjects.Add(this.gameObject);
        // Looks up "FireBtn" by name; the previous level's listener (its tank is destroyed) is
        // removed before this level's is added.
        GameObject.Find("FireBtn").GetComponent<Button>().onClick.RemoveAllListeners();
        GameObject.Find("FireBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            playerTank.LaunchBullet();
        });
    }

    private void Start()
    {
        SetColliderSize();

        // The callbacks are read when a tank is destroyed, not here, so SetResultCallBack may be
        // called before or after Start.
        playerTank.SetDestroyAction(() =>
        {
            //玩家坦克被摧毁
            _resultCallBack?.Invoke(false);
        });

        for(int i=0;i<aiTanks.Length;i++)
        {
            aiTanks[i].SetDestroyAction(() =>
            {
                _addScoreCallBack?.Invoke();
                // aiCount counts destroyed enemies. The win fires when it equals the array length,
                // so an empty enemy array never reports a win.
                aiCount++;
                if (aiCount == aiTanks.Length)
                {
                    _resultCallBack?.Invoke(true);
                }
            });
        }
    }

    /// <summary>
    /// 游戏结束回调
    /// </summary>
    /// <param name="resultCallBack"></param>
    public void SetResultCallBack(Action<bool> resultCallBack,Action addScoreCallBack)
    {
        _resultCallBack = resultCallBack;
        _addScoreCallBack = addScoreCallBack;
    }

    private int aiCount;
    /// <summary>
    /// 设置碰撞体宽度
    /// </summary>
    private void SetColliderSize()
    {
        playerTank.GetComponent<BoxCollider>().size = new Vector3(1.04f, 1.04f, 1);
        foreach(var tank in aiTanks)
        {
            tank.GetComponent<BoxCollider>().size = new Vector3(1.04f, 1.04f, 1);
        }
    }
}
