/*
 * Runs one round of a find-the-objects puzzle on a UI canvas. Each time it is enabled it copies
 * the level prefab chosen by Edata.stardetective_level, picks distinct random children as targets,
 * enables only their buttons and adds one answer icon per target to the answer strip. Update
 * counts a 180-second timer down; clicking a target marks it found, clicking elsewhere on the
 * level costs 20 seconds. Finish reports the result through BVController.UI, and Back destroys the
 * level copy and the answer icons and shows the map sibling.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class stardetectiveGame : MonoBehaviour
{
    Transform levelParent;
    Transform answerParent;
    Transform gameOver;

    Slider sizeSlider;
    float time = 180;

    /// <summary>
    /// Targets per level, indexed by levelIndex: level 0 needs 5, level 10 needs 12; a level prefab
    /// needs at least this many children for the distinct pick in OnEnable to finish.
    /// </summary>
    int[] levelDefultCount = new int[] { 5, 6, 7, 7, 8, 8, 9, 10, 11, 11, 12 };

    Text TextTimer;
    public GameObject falseObj;
    public GameObject rightObj;
    GameObject answerObj;
    GameObject level;
    /// <summary>
    /// One entry per target, set true once found; ChooseRight checks it for the win and Tip skips
    /// entries already found.
    /// </summary>
    List<bool> answer = new List<bool>();
    bool run;

    int levelIndex;
    int currentLevelTime;

    List<int> targetIndexs;
    List<GameObject> tipArray;
    public GameObject[] lv;
    void Awake()
    {
        RectTransform rect = GetComponent<RectTransform>();
        rect.anchoredPosition3D = Vector3.one;
        rect.offsetMax = new Vector2(0, 0);
        rect.offsetMin = new Vector2(0, 0);
        transform.localScale = Vector3.one;

        levelParent = transform.GetChild(0).GetChild(0).GetChild(0);
        answerParent = transform.Find("Single/Answer/Viewport/Content");
        // answerObj is the template and stays child 0 of answerParent; its clones follow it, so
        // answer i sits at child i + 1.
        answerObj = answerParent.Find("answerObj").gameObject;
        sizeSlider = transform.Find("Slider").GetComponent<Slider>();
        transform.Find("Back").GetComponent<Button>().onClick.AddListener(Back);
        transform.Find("Single/Image/tip").GetComponent<Button>().onClick.AddListener(Tip);

        transform.Find("GameOver/Button").GetComponent<Button>().onClick.AddListener(Back);

        gameOver = transform.Find("GameOver");
        TextTimer = gameOver.Find("TextTimer").GetComponent<Text>();

    }

    void Start()
    {

        rightObj.GetComponent<AudioSource>().volume = Edata.VolSound();
        falseObj.GetComponent<AudioSource>().volume = Edata.VolSound();
    }
    void OnEnable()
    {
        // 监听去玩游戏 退出按钮
        BVController.UI.OnQuiteGame = () => {
            run = false;
            Finish(false, false);
        };
        run = true;
        levelIndex = Edata.stardetective_level;
        time = 180;

        // A fresh copy is made on every entry, so targets are redrawn each time; Back destroys it.
        level = GameObject.Instantiate(lv[levelIndex]);
        level.SetActive(true);
        level.transform.parent = levelParent;
        level.transform.localScale = new Vector3(0.9f, 0.9f, 1);
        level.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(100, 0, 0);

        levelParent.GetComponent<RectTransform>().sizeDelta = level.GetComponent<RectTransform>().sizeDelta;


        // The level's own Button catches clicks that miss every enabled target and counts them as
        // errors.
        level.GetComponent<Button>().onClick.AddListener(ChooseError);

        // Strip width is 80 per child of the level, not per target: a level with 20 children gets
        // a 1600 by 80 content area.
        answerParent.GetComponent<RectTransform>().sizeDelta = new Vector2(80 * level.transform.childCount, 80);

        targetIndexs = new List<int>();
        for (int i = 0; i < level.transform.childCount; i++)
        {
            level.transform.GetChild(i).gameObject.SetActive(true);
            // All children start visible but unclickable; only the chosen targets get their Button
            // back below.
            level.transform.GetChild(i).GetComponent<Button>().enabled = false;
        }
        for (int i = 0; i < levelDefultCount[levelIndex]; i++)
        {
            int index = Random.Range(0, level.transform.childCount);
            // Redraw until the index is new, so targetIndexs holds distinct children.
            while (targetIndexs.Contains(index))
            {
                index = Random.Range(0, level.transform.childCount);
            }
            targetIndexs.Add(index);
        }
        for (int i = 0; i < levelDefultCount[levelIndex]; i++)
        {
            level.transform.GetChild(targetIndexs[i]).GetComponent<Button>().enabled = true;
            GameObject go = GameObject.Instantiate(answerObj, answerParent);
            go.GetComponent<Image>().sprite = level.transform.GetChild(targetIndexs[i]).GetComponent<Image>().sprite;
            go.SetActive(true);
            // Copy the loop counter so each listener keeps its own index; the lambda would
            // otherwise share i, which ends at the target count.
            int acswerIndex = i;
            level.transform.GetChild(targetIndexs[i]).GetComponent<Button>().onClick.AddListener(() =>
            {
                ChooseRight(acswerIndex);
            });
        }

        answer = new List<bool>();
        for (int i = 0; i < targetIndexs.Count; i++)
        {
            answer.Add(false);
        }
    }

    void OnDisable()
    {
        Debug.Log("OnDisable BVController.UI.OnQuiteGame");
        // 取消监听
        BVController.UI.OnQuiteGame = null;
    }

    void Update()
    {
        if (run)
        {
            time -= Time.deltaTime;
            // The display rounds up: 2.4 seconds left shows 3.
            BVController.UI.SetTimeText(Mathf.CeilToInt(time).ToString());

            if (Mathf.Abs(Input.GetAxis("Mouse ScrollWheel")) > 0.01f)
            {
                sizeSlider.value += Input.GetAxis("Mouse ScrollWheel");
            }
            // The round ends at one second or less with the text forced to 0; Finish(false, true)
            // opens the game-over panel without returning to the map.
            if (time <= 1)
            {
                run = false;
                BVController.UI.SetTimeText("0");
                Finish(false, true);
            }
        }
    }

    void RandomValues(List<int> source, int targetCount)
    {
        while (source.Count > targetCount)
        {
            int index = Random.Range(0, source.Count);
            source.RemoveAt(index);
        }
    }
    void ChooseRight(int acswerIndex)
    {
        Debug.Log("ChooseRight : " + acswerIndex);


        // Relies on the clicked target being the EventSystem's current selection.
        Transform currentTarget = EventSystem.current.currentSelectedGameObject.transform;

        // Child acswerIndex + 1 skips the answerObj template; that icon's first child is switched
        // on.
        answerParent.GetChild(acswerIndex + 1).GetChild(0).gameObject.SetActive(true);

        // Disabling the Button keeps the same target from being counted twice.
        currentTarget.GetComponent<Button>().enabled = false;
        GameObject target = GameObject.Instantiate(rightObj, currentTarget);

        target.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        target.GetComponent<RectTransform>().sizeDelta = currentTarget.GetComponent<RectTransform>().sizeDelta;

        target.GetComponent<Image>().DOFillAmount(1, 1f);
        target.SetActive(true);
        answer[acswerIndex] = true;
        bool find = true;
        for (int i = 0; i < answer.Count; i++)
        {
            if (!answer[i])
            {
                find = false;
            }
        }
        // Every entry must be true, so the last target found ends the round with the complete
        // panel.
        if (find)
        {
            run = false;
            Finish(true, true);
        }
    }

    void ChooseError()
    {
        GameObject go = GameObject.Instantiate(falseObj, transform.parent);

        Vector2 anchorPos;
        // The error mark goes to the mouse position converted into this panel's local space and is
        // removed after one second.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(GetComponent<RectTransform>(), Input.mousePosition, Camera.main, out anchorPos);
        go.GetComponent<RectTransform>().anchoredPosition = anchorPos;
        go.SetActive(true);
        Destroy(go, 1);
        // The penalty can drop time to 1 or below, ending the round on the next Update.
        time -= 20;
    }
    void Back()
    {
        if (transform == null)
        {
            return;
        }
        if (gameOver != null)
        {
            gameOver.gameObject.SetActive(false);
            gameOver.Find("Win").gameObject.SetActive(false);

        }
        if (answerParent != null)
        {
            // Starting at index 1 keeps the answerObj template at 0 for the next round.
            for (int i = 1; i < answerParent.childCount; i++)
            {
                Destroy(answerParent.GetChild(i).gameObject);
            }
        }
        if (level != null)
        {
            Destroy(level);
        }
        // Shows the sibling named map; disabling this object runs OnDisable, which clears the quit
        // listener.
        transform.parent.Find("map").gameObject.SetActive(true);
        gameObject.SetActive(false);
    }

    void Finish(bool isWin, bool isShow)
    {
        if (isWin)
        {
            // Only clearing the highest unlocked level raises stardetective_level_max and saves
            // it; replaying an earlier level changes nothing.
            if (Edata.stardetective_level == Edata.stardetective_level_max)
            {
                Edata.stardetective_level_max++;
                Edata.save_stardetective();
            }
            if (isShow)
            {
                // The panel's callback resets the timer and returns to the map.
                BVController.UI.OpenLevelCompletePanel(()=>{
                    time = 180;
                     Back();
                }, "下一关", $"第{levelIndex + 1}关，恭喜过关", true);
            }
        }
        else {

            BVController.UI.OpenGameoverPanel("游戏结束");
        }

       
        // With isShow false the map comes back at once, whatever the result.
        if (!isShow)
        {
            Back();
        }
    }

    /// <summary>
    /// Each unfound target gets a temporary overlay that fills over two seconds and is destroyed
    /// after three; found targets keep the overlay ChooseRight gave them.
    /// </summary>
    void Tip()
    {
        List<GameObject> targets = new List<GameObject>();
        for (int i = 0; i < answer.Count; i++)
        {
            if (answer[i] == false)
            {

                Transform currentTarget = level.transform.GetChild(targetIndexs[i]).gameObject.transform;
                GameObject target = GameObject.Instantiate(rightObj, currentTarget);

                target.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                target.GetComponent<RectTransform>().sizeDelta = currentTarget.GetComponent<RectTransform>().sizeDelta;

                target.GetComponent<Image>().DOFillAmount(1, 2f);
                target.SetActive(true);
                targets.Add(target);
                Destroy(target, 3);
            }
        }
    }

    IEnumerator Show321()
    {
        TextTimer.text = "3";
        yield return new WaitForSeconds(1);
        TextTimer.text = "2";
        yield return new WaitForSeconds(1);
        TextTimer.text = "1";
        yield return new WaitForSeconds(1);
        time = 180;
        Back();
    }
}
