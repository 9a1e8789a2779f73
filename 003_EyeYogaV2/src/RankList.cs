/*
 * Fetches the leaderboard for the current scene when enabled and instantiates one row per entry
 * under objParent from the nameObj template, marking the player's own entry. isLoaded caches a
 * successful load, so re-enabling the panel does not fetch again. ResetValue clears that flag and
 * the rows so the next enable reloads.
 */
using EyeYogaV2.Data;
using EyeYogaV2.Engine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RankList : MonoBehaviour
{
    /// <summary>
    /// Row template; it needs Text children named Rank, Name, Score and createTime.
    /// </summary>
    public GameObject nameObj;
    public GameObject objParent;
    public List<GameObject> rows = new List<GameObject>();
    public bool isLoaded = false;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnEnable()
    {
        // A loaded board is kept as is until ResetValue is called.
        if (isLoaded)
        {
            return;
        }

        //先清理上一次的排行榜
        CleanRows();

        // Asks for 10 entries for the current scene name.
        Hashtable ret = HttpApi.GetRankListByGamename(
            SceneManager.currentSceneInfo.sceneName,
             10
            );
        // Only code "10000" counts as success. Any other code shows an error popup and hides the
        // panel, leaving isLoaded false so the next enable retries.
        if (ret["code"].ToString() == "10000")
        {
            ArrayList list = HashTool.RandHash(ret, "content") as ArrayList;
            if (list != null)
            {
                // Example: 15 returned entries yield 11 rows, while 4 entries yield 4.
                int rowCount = Mathf.Min(list.Count, 11);//最多只展示11条
                for (int i = 0; i < rowCount; i++)
                {
                    Hashtable rankItem = list[i] as Hashtable;
                    var rankStr = rankItem["rank"].ToString();
                    var nameStr = rankItem["name"].ToString();
                    var scoreStr = rankItem["score"].ToString();
                    var createTimeStr = rankItem["createTime"].ToString();
                    GameObject obj = GameObject.Instantiate(nameObj, objParent.transform);
                    rows.Add(obj);
                    // The player's own entry gets " (我)" appended to its rank, so "3" becomes "3
                    // (我)".
                    if (nameStr == AccountInfo.Account)
                    {
                        rankStr = string.Format("{0} (我)", rankStr);//用于在对应排名后面加上("我")
                        nameStr = string.Format("{0}", nameStr);
                        scoreStr = string.Format("{0}", scoreStr);
                        createTimeStr = string.Format("{0}", createTimeStr);
                    }

                    obj.transform.Find("Rank").GetComponent<Text>().text = rankStr;
                    obj.transform.Find("Name").GetComponent<Text>().text = nameStr;
                    obj.transform.Find("Score").GetComponent<Text>().text = scoreStr;
                    obj.transform.Find("createTime").GetComponent<Text>().text = createTimeStr;
                }
            }
            // Also set when the content list is missing, so an empty board is cached too.
            isLoaded = true;
        }
        else
        {
            MessageBox.ShowMessageBox("请求不到排行榜数据", null, null,
                MessageBox.Style.OKAndClose, MessageBox.MessageLavel.None);
            gameObject.SetActive(false);
        }

    }

    public void OnCloseClick()
    {
        // Restores normal time scale before hiding the panel.
        Time.timeScale = 1f;
        gameObject.SetActive(false);
    }

    public void ResetValue()
    {
        isLoaded = false;
        CleanRows();
    }

    /// <summary>
    /// Destroys every created row and empties the list so the next load starts from nothing.
    /// </summary>
    public void CleanRows()
    {
        foreach (var row in rows)
        {
            Destroy(row);
        }
        rows.Clear();
    }
}
