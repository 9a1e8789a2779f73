/*
 * Holds the Gabor patch parameters for one spatial-frequency page at a time and records each eye's
 * choices. Zero or NextPage sets the page and calls ResetList. ResetList turns the centimetre
 * wavelengths into pixels from GarboPanelPix and Screen.dpi, then builds nine patches that share
 * one wavelength and differ in E. SelectValue stores 1 / E and the page's cpd for the eye marked
 * active by the switch methods.
 */
using EyeYogaV2.Engine;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GaborCheck : MonoBehaviour
{
    /// <summary>
    /// Parameters of one patch. ResetList fixes Psi at 0, Gamma at 1 and Sigma at 0.3, and varies
    /// Angle and E.
    /// </summary>
    public class GaborValue
    {
        public float Lambda;
        public float Angle;
        public float Psi;
        public float Gamma;
        public float Sigma;
        public float E;
        public float cpd;
    }

    public List<GaborValue> gaborValues = new List<GaborValue>();

    public List<float> leftEyeEVals = new List<float>(); // 左眼收集到的 E 值
    public List<float> leftEyeCPDValues = new List<float>();//左眼图线
    public List<float> rightEyeEVals = new List<float>(); // 右眼收集到的 E 值
    public List<float> rightEyeCPDValues = new List<float>();//右眼图线

    public List<float> LambdaList = new List<float>();

    /// <summary>
    /// One E per patch, from 0.5 down to 0.005. SelectValue stores the inverse, from 2 up to 200.
    /// </summary>
    public static List<float> EList = new List<float>()
        { 0.5f, 0.283f, 0.16f, 0.091f, 0.051f, 0.029f, 0.016f, 0.009f, 0.005f };

    public static List<float> CPDValues = new List<float>() { 1.5f, 3, 6, 9, 12, 15 };

    public static List<float> LambdaCMList = new List<float>() { 6.98f, 3.5f, 1.74f, 1.16f, 0.88f, 0.7f };

    public static List<float> CSFScale = new List<float>() { 0, 50, 100, 150, 200, 250 };
    public static List<float> CPDScale = new List<float>() { 0, 1.5f, 3, 6, 9, 12, 15 };

    public int page = 0;
    public bool isLeft = false;
    public bool isRight;

    public CanvasScaler canvasScaler;
    public Canvas canvas;

    /// <summary>
    /// Must be set before ResetList. At its initial 0 the rate is 0, and float division makes every
    /// Lambda infinite.
    /// </summary>
    public static float GarboPanelPix = 0;  //panel图形显示出来在 设备上 的距离 单位:像素

    public float currentCPD;

    public bool isEnd;

    public float distance;

    void Start()
    {
        isLeft = false;
        isRight = true;
    }

    void Update()
    {
    }

    /// <summary>清空所有</summary>
    public void Zero()
    {
        this.page = 0;
        ResetList();
    }

    /// <summary>进行下一组</summary>
    public void NextPage()
    {
        // LambdaList has one entry per LambdaCMList value, so pages run 0 to 5. On page 5, isEnd
        // becomes true and the page stays. Before any ResetList the list is empty, so isEnd is set
        // at once.
        if (page < this.LambdaList.Count - 1)
        {
            this.page++;
            ResetList();
            isEnd = false;
        }
        else
        {
            isEnd = true;
        }
    }

    /// <summary>重置 大小 和 响应频率</summary>
    public void ResetList()
    {
        // Dividing pixels by Screen.dpi gives inches, and 2.54 turns those into centimetres before
        // the other factors apply. Each wavelength in centimetres is then divided by this rate.
        var pixel_cm_rate = GarboPanelPix * 0.263157894736842f / Screen.dpi * 2.54f * 10f;
        this.currentCPD = CPDValues[page];
        this.LambdaList = new List<float>();
        foreach (var item in LambdaCMList)
        {
            var value = item / pixel_cm_rate;
            this.LambdaList.Add(value);
        }

        gaborValues = new List<GaborValue>();
        for (int i = 0; i < 9; i++)
        {
            GaborValue value = new GaborValue();
            value.Lambda = this.LambdaList[this.page];
            value.Angle = Random.Range(-180, 180);
            value.Psi = 0;
            value.Gamma = 1;
            value.Sigma = 0.3f;
            value.E = EList[i];
            value.cpd = CPDValues[page];
            this.gaborValues.Add(value);
        }

    }

    public void SwitchToRightEye()
    {
        this.isRight = true;
        this.isLeft = false;
    }

    public void SwitchToLeftEye()
    {
        this.isRight = false;
        this.isLeft = true;
    }

    /// <summary>
    /// n indexes gaborValues, 0 to 8. The value is recorded for each eye whose flag is set.
    /// </summary>
    public void SelectValue(int n)
    {
        var val = 1 / this.gaborValues[n].E;
        var cpd = this.gaborValues[n].cpd;

        if (this.isRight)
        {
            this.rightEyeEVals.Add(val);
            this.rightEyeCPDValues.Add(cpd);
        }

        if (this.isLeft)
        {
            this.leftEyeEVals.Add(val);
            this.leftEyeCPDValues.Add(cpd);
        }
    }
}
