/*
 * Drives one optotype cell: the cell's own Image holds a white, green or red tint, and the child
 * shiBiaoTrans holds the symbol's rotation, scale and alpha. HongLvShiBiaoManager sets tint,
 * rotation and alpha for each of its nine cells through these setters using small integer codes.
 * The item keeps no state of its own beyond its scale table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class HongLvShiBiaoItem : MonoBehaviour
{
    public Transform shiBiaoTrans;
    /// <summary>
    /// Maps a mark from 48 down to 30 to a uniform scale factor, rising from 1 at 48 to 17 at 30;
    /// any other key makes the indexer in SetShiBiaoScale throw KeyNotFoundException.
    /// </summary>
    Dictionary<int, float> markScaleDic=new Dictionary<int, float>()
    {
        { 48, 1f },
        { 47, 1.5f },
        { 46, 2f },
        { 45, 3f },
        { 44, 4f },
        { 43, 5f },
        { 42, 6f },
        { 41, 6.6f },
        { 40, 7.5f },
        { 39, 8.5f },
        { 38, 9f },
        { 37, 10f },
        { 36, 11f },
        { 35, 12f },
        { 34, 13f },
        { 33, 14f },
        { 32, 15f },
        { 31, 16f },
        { 30, 17f }
    };

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void SetShiBiaoScale(int mark)
    {
        shiBiaoTrans.localScale = Vector3.one * markScaleDic[mark];

    }

    public void SetShiBiaoLianDu(int liangDu, int index)
    {
        // Only cells at positions that are multiples of 3 (0, 3 and 6 in a row of nine) follow the
        // brightness level, with alpha = 0.2 × level, so level 1 gives 0.2 and level 5 full
        // opacity; a level outside 1–5 leaves the previous color. Every other cell is forced to
        // full opacity.
        if (index % 3 == 0)
        {
            switch (liangDu)
            {
                case 1:
                    shiBiaoTrans.GetComponent<Image>().color = new Color(1, 1, 1, .2f);
                    break;
                case 2:
                    shiBiaoTrans.GetComponent<Image>().color = new Color(1, 1, 1, .4f);
                    break;
                case 3:
                    shiBiaoTrans.GetComponent<Image>().color = new Color(1, 1, 1, .6f);
                    break;
                case 4:
                    shiBiaoTrans.GetComponent<Image>().color = new Color(1, 1, 1, .8f);
                    break;
                case 5:
                    shiBiaoTrans.GetComponent<Image>().color = new Color(1, 1, 1, 1f);
                    break;
            }
        }
        else
        {
            shiBiaoTrans.GetComponent<Image>().color = new Color(1, 1, 1, 1f);
        }
    }

    public void SetShiBiaoFangXiang(int fangX)
    {
        // Codes 0–3 give z rotations of 0°, 180°, 90° and −90°; any other code keeps the current
        // rotation. The manager compares the same codes with arrow indices Up 0, Down 1, Left 2,
        // Right 3.
        switch (fangX)
        {
            case 0:
                shiBiaoTrans.localEulerAngles = new Vector3(0, 0, 0);
                break;
            case 1:
                shiBiaoTrans.localEulerAngles = new Vector3(0, 0, 180);
                break;
            case 2:
                shiBiaoTrans.localEulerAngles = new Vector3(0, 0, 90);
                break;
            case 3:
                shiBiaoTrans.localEulerAngles = new Vector3(0, 0, -90);
                break;
        }
    }

    public void SetShiBiaoColor(int colorIndex)
    {
        // Tints this object's own Image, not shiBiaoTrans, so the alpha set by SetShiBiaoLianDu is
        // untouched; codes outside 0–2 change nothing.
        switch (colorIndex)
        {
            case 0:
                GetComponent<Image>().color = Color.white;
                break;
            case 1:
                GetComponent<Image>().color = Color.green;
                break;
            case 2:
                GetComponent<Image>().color = Color.red;
                break;
        }
    }
}
