/*
 * A cell in a number grid that pairs with an adjacent cell when the two numbers sum to 10.
 * Selection is shared through the manager's SelectNumberItem. A first click selects the cell and
 * shows its frame. A click on a neighbour at most one sibling index away either clears both cells
 * and invokes the win callback, or drops the selection. Init must run before any click.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// 同心环数字预制体
/// </summary>
public class NumberItem : MonoBehaviour
{
    /// <summary>
    /// 显示的数字text
    /// </summary>
    [SerializeField] private Text numberText;

    /// <summary>
    /// 外部选中框
    /// </summary>
    [SerializeField] private GameObject frame;

    /// <summary>
    /// 用来判断是否赢得回调
    /// </summary>
    private Action _clickResult;

    /// <summary>
    /// Holds the shared selection. It is null until Init is called.
    /// </summary>
    private NumberPairingGameManager _manager;

    /// <summary>
    /// 颜色数组
    /// </summary>
    private Color32[] _color32s = new[]
    {
        new Color32(46, 147, 233, 255),
        new Color32(217, 62, 107, 255),
        new Color32(147, 77, 63, 255),
        new Color32(66, 80, 95, 255),
        new Color32(190, 207, 224, 255),
        new Color32(104, 206, 22, 255),
        new Color32(242, 113, 159, 255),
        new Color32(209, 104, 236, 255),
        new Color32(0, 193, 211, 255),
        new Color32(151, 117, 250, 255)
    };

    private void Awake()
    {
    }

    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnBtnClick);
    }

    /// <summary>
    /// 按钮点击回调
    /// </summary>
    private void OnBtnClick()
    {
        GetComponent<AudioSource>().Play();
        // The sound plays even for a cleared cell, but an empty cell can never be selected or
        // paired.
        if (string.IsNullOrEmpty(numberText.text))
        {
            return;
        }

        // Adjacency means the sibling indices differ by at most 1. For example, with the selection
        // at index 4, a click at 6 (distance 2) moves the selection instead of trying a pair.
        if (_manager.SelectNumberItem == null
            || Mathf.Abs(_manager.SelectNumberItem.transform.GetSiblingIndex() -
                         transform.GetSiblingIndex()) > 1)
        {
            if (_manager.SelectNumberItem != null)
            {
                _manager.SelectNumberItem.GetComponent<NumberItem>().SetFrameActive(false);
            }

            _manager.SelectNumberItem = gameObject;
            SetFrameActive(true);
        }
        else
        {
            if (_manager.SelectNumberItem == gameObject)
            {
                // Clicking the selected cell again leaves it selected.
                return;
            }

            // For example, 3 and 7 sum to 10: both cells are cleared and the selection is reset.
            if (_manager.SelectNumberItem.GetComponent<NumberItem>().GetNumber() + GetNumber() == 10)
            {
                _clickResult?.Invoke();
                _manager.SelectNumberItem.GetComponent<NumberItem>().Clean();
                Clean();
                _manager.SelectNumberItem = null;
            }
            else
            {
                // On a mismatch neither cell stays selected.
                _manager.SelectNumberItem.GetComponent<NumberItem>().SetFrameActive(false);
                _manager.SelectNumberItem = null;
            }
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(NumberPairingGameManager manager, Action clickResult)
    {
        _manager = manager;
        _clickResult = clickResult;
    }

    /// <summary>
    /// 清理
    /// </summary>
    public void Clean()
    {
        SetFrameActive(false);
        // Empty text marks the cell as removed. GetNumber then returns 0 and clicks on the cell
        // are ignored.
        numberText.text = "";
    }

    /// <summary>
    /// 设置数字
    /// </summary>
    public void SetNumber(int number)
    {
        numberText.text = number.ToString();
        // Each number gets a random color from the palette.
        numberText.color = _color32s[Random.Range(0, _color32s.Length)];
    }

    /// <summary>
    /// 获得数字
    /// </summary>
    public int GetNumber()
    {
        if (string.IsNullOrEmpty(numberText.text))
        {
            return 0;
        }

        return int.Parse(numberText.text);
    }

    /// <summary>
    /// 设置选中框显示
    /// </summary>
    public void SetFrameActive(bool isActive)
    {
        frame.SetActive(isActive);
    }
}
