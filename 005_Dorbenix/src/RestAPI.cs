/*
 * Data holders for a LeanCloud REST client: app credentials and a fixed base URL, a serializable
 * score record, and a query result wrapping a list of scores.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using LitJson;
using System.Collections.Generic;

public class Tiaoyitiao_LeanCloudRestAPI
{
    public string AppId { get; set; }
    public string AppKey { get; set; }
    private readonly string _baseUrl;
}

/// <summary>
/// 游戏分数类
/// </summary>
[System.Serializable]
class Tiaoyitiao_GameScore
{
    public int score;
    public string playerName;
}

/// <summary>
/// 查询排名结果类
/// </summary>
class Tiaoyitiao_QueryRankResult
{
    public List<Tiaoyitiao_GameScore> results;
}
