/*
 * Runs the lobby screen of the dragon-and-snake game: Awake fits the panel to its parent, wires
 * the buttons and starts a coroutine that keeps popping the food display in and out. Three indices
 * pick a role and two different tool shapes, and the click handlers cycle them by swapping which
 * child is shown. Pressing Single stores the indices in PlayerPrefs, switches to the game objects
 * and hides the lobby. OnEnable clears FilePath.IsPLAY each time the lobby shows again.
 */
using DG.Tweening;
using EyeYogaV2;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DragonAndSnakeLobby : MonoBehaviour
{
    private int roleIndex;
    private int tool0Index;
    /// <summary>
    /// Starts at 1 so the two tool slots begin on different children; the change handlers then keep
    /// them apart.
    /// </summary>
    private int tool1Index = 1;

    private Transform foodParent;
    private Transform roleParent;
    private Transform tool0Parent;
    private Transform tool1Parent;

    private void Awake()
    {
        // The stored setting is a string, so float.Parse throws if it is not a number, and a
        // missing entry gives volume 0.
        transform.parent.GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_BG", "0"));

        RectTransform RT = GetComponent<RectTransform>();
        RT.anchoredPosition3D = Vector3.one;
        // Zero offsets put the panel's edges on its anchors, sizing it to the parent's anchor
        // area.
        RT.offsetMax = Vector2.zero;
        RT.offsetMin = Vector2.zero;
        transform.localScale = Vector3.one;

        foodParent = transform.Find("Foods");
        roleParent = transform.Find("RoleShow");
        tool0Parent = transform.Find("ToolShow");
        tool1Parent = transform.Find("ToolShow1");

        transform.Find("Portrait/NickName").GetComponent<Text>().text = EyeYogaV2.Data.AccountInfo.Account;

        StartCoroutine(nameof(Start));

        roleParent.GetComponent<Button>().onClick.AddListener(ChangeRole);
        tool0Parent.GetComponent<Button>().onClick.AddListener(ChangeTool0);
        tool1Parent.GetComponent<Button>().onClick.AddListener(ChangeTool1);

        transform.Find("Close").GetComponent<Button>().onClick.AddListener(() =>
        {
            EyeYogaV2.Engine.SceneManager.load_main();
        });
        transform.Find("Help").GetComponent<Button>().onClick.AddListener(() =>
        {
            transform.Find("HowToPlay").gameObject.SetActive(true);
        });
        transform.Find("HowToPlay/Button").GetComponent<Button>().onClick.AddListener(() =>
        {
            transform.Find("HowToPlay").gameObject.SetActive(false);
        });
        transform.Find("Single").GetComponent<Button>().onClick.AddListener(() =>
        {
            // Saves the current choices before this panel is deactivated.
            PlayerPrefs.SetInt("dragonandsnake_roleIndex", roleIndex);
            PlayerPrefs.SetInt("dragonandsnake_tool0Index", tool0Index);
            PlayerPrefs.SetInt("dragonandsnake_tool1Index", tool1Index);
            transform.parent.Find("gameui").gameObject.SetActive(true);
            transform.parent.parent.Find("game").gameObject.SetActive(true);
            gameObject.SetActive(false);
            FilePath.IsPLAY = true;
        });
    }

    IEnumerator Start()
    {
        while (true)
        {
            foodParent.DOScale(1, 0.5f);
            // Both tweens start now, but the delay holds the shrink back 4 s, so the food is
            // visible for about 4 of every 10 seconds.
            foodParent.DOScale(0, 0.5f).SetDelay(4);
            yield return new WaitForSeconds(10);
        }
    }

    /// <summary>
    /// 切换角色
    /// </summary>
    void ChangeRole()
    {
        // Role and food children share one index, so both parents need at least 8 children; the
        // index wraps from 7 to 0.
        foodParent.GetChild(roleIndex).gameObject.SetActive(false);
        roleParent.GetChild(roleIndex).gameObject.SetActive(false);
        roleIndex++;
        if(roleIndex == 8)
        {
            roleIndex = 0;
        }
        foodParent.GetChild(roleIndex).gameObject.SetActive(true);
        roleParent.GetChild(roleIndex).gameObject.SetActive(true);
    }

    /// <summary>
    /// 切换不规则形状0
    /// </summary>
    void ChangeTool0()
    {
        // Advances tool0Index through 0..6, skipping tool1Index so both slots never show the same
        // shape. With tool0Index 6 and tool1Index 0, it goes to 7, wraps to 0, collides and ends
        // at 1. With tool0Index 5 and tool1Index 6, it collides at 6, steps to 7 and wraps to 0.
        tool0Parent.GetChild(tool0Index).DOScale(0, 0.5f);
        tool0Index ++;
        if(tool0Index == tool1Index)
        {
            tool0Index ++;
            if(tool0Index == 7)
            {
                tool0Index = 0;
            }
        }
        else if(tool0Index == 7)
        {
            tool0Index = 0;
            if(tool1Index == 0)
            {
                tool0Index ++;
            }
        }
        tool0Parent.GetChild(tool0Index).DOScale(1, 0.5f);
    }

    /// <summary>
    /// 切换不规则形状1
    /// </summary>
    void ChangeTool1()
    {
        // Mirrors ChangeTool0 with the roles swapped: with tool1Index 0 and tool0Index 1, the
        // result is 2.
        tool1Parent.GetChild(tool1Index).DOScale(0, 0.5f);
        tool1Index ++;
        if(tool0Index == tool1Index)
        {
            tool1Index ++;
            if(tool1Index == 7)
            {
                tool1Index = 0;
            }
        }
        else if(tool1Index == 7)
        {
            tool1Index = 0;
            if(tool0Index == 0)
            {
                tool1Index ++;
            }
        }
        tool1Parent.GetChild(tool1Index).DOScale(1, 0.5f);
    }

    private void OnEnable()
    {
        // Undoes the true value set by the Single button whenever the lobby becomes active.
        FilePath.IsPLAY = false;
    }
}
