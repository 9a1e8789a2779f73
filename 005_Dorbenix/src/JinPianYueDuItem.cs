/*
 * Sets the scale, the red-or-black tint and the rotation of the single symbol held in
 * shiBiaoTrans, each through its own setter. The item keeps no state beyond its scale table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class JinPianYueDuItem : MonoBehaviour
{
    public Transform shiBiaoTrans;
    /// <summary>
    /// Mark 48 maps to scale 1, rising to 17 at mark 30; any other mark makes SetShiBiaoScale throw
    /// KeyNotFoundException.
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
        shiBiaoTrans.transform.localScale = Vector3.one * markScaleDic[mark];

    }

    public void SetItemColor(bool red)
    {
        if (red)
        {
            shiBiaoTrans.GetComponent<Image>().color = Color.red;
        }
        else
        {
            shiBiaoTrans.GetComponent<Image>().color = Color.black;
        }
    }

    public void SetShiBiaoFangXiang(int fangX)
    {
        // Codes 0–3 give z rotations of 0°, 180°, 90° and −90°; any other code leaves the rotation
        // as it was.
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
}
