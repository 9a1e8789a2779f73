/*
 * Picks the path for the current level and hands it to the game manager. The index wraps, so with
 * 3 paths, level index 4 uses path 1.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 每关的路径：按 ZuMaGameData.LevelIndex 选出路径给 ZuMaGameManager
/// </summary>
public class ZuMaGameSceneConfig : MonoBehaviour
{
    public static ZuMaGameSceneConfig Ins;

    public List<ZuMaMapConfig> mapConfigList = new List<ZuMaMapConfig>();

    private void Awake()
    {
        Ins = this;
    }

    public void SelectLevel()
    {
        ZuMaGameManager.Instance.zuMaMapConfig = mapConfigList[ZuMaGameData.LevelIndex % mapConfigList.Count];
    }
}
