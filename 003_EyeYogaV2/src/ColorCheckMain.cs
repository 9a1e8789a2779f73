/*
 * Runs a three-step colour calibration. Each step shows a random sprite whose shader takes a tint
 * colour and a _Gammar value, which the user adjusts with the slider. Each OK click stores the
 * current value for one channel and sets up the next: red, then green, then blue. After blue, the
 * r, g and b values and an isColorCheck flag are saved through Edata, and the game returns to the
 * main lobby after five seconds or on a further click. The static SetGammar reads the saved values
 * back into any material's _GammarRGB colour.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class ColorCheckMain : MonoBehaviour
{
    public GameObject dialog;
    public GameObject stepCheckColor;
    public GameObject modal;
    public Text dialog_txt;
    public Sprite[] sprites;
    public Image centerImage;
    public Slider Slider;
    /// <summary>
    /// Step0 raises this to 1, and each later step adds one, so an OK click at value n runs Step n.
    /// </summary>
    int CurrentStep;
    Color CurrentColor;
    /// <summary>
    /// Holds 1 minus the slider value. Because the slider spans 0..0.99, this ranges from 1.0 down
    /// to 0.01; for example, a slider at 0.25 gives 0.75.
    /// </summary>
    float CurrentVal;
    float Gammar_Red, Gammar_Green, Gammar_Blue;

    private void Start()
    {
        CurrentStep = 0;
        Gammar_Red = 0;
        Gammar_Green = 0;
        Gammar_Blue = 0;
        // Capping the slider at 0.99 keeps every stored channel above zero, so a saved calibration
        // can never be all zeros, which SetGammar treats as uncalibrated.
        Slider.maxValue = 0.99f;
        Slider.minValue = 0;
        Step0();
    }

    private void Update()
    {
        // The tint and value are pushed to the material every frame, so slider movement shows
        // immediately.
        SetShaderParam();
    }

    public void OnValueChange()
    {
        CurrentVal = 1 - Slider.value;
    }

    public void OnBtnCloseDialogClick()
    {
    }

    public void OnBtnOKClick()
    {
        if (CurrentStep == 1)
        {
            Step1();
        }
        else if (CurrentStep == 2)
        {
            Step2();
        }
        else if (CurrentStep == 3)
        {
            Step3();
        }
        else if (CurrentStep == 4)
        {
            Step4();
        }
    }
    void Step0()
    {
        CurrentColor = Color.red;
        // CurrentVal is reset directly as well as through the slider, so the step starts at 1 even
        // if the slider change event does not fire.
        CurrentVal = 1;
        Slider.value = 0;
        centerImage.sprite = sprites[Random.Range(0, sprites.Length)];
        CurrentStep++;
        TipsController.Play("颜色校正1");
    }
    void Step1()
    {
        Gammar_Red = CurrentVal;
        dialog_txt.text = TipsController.Text("红色校正完成!\n现在开始进行绿颜色校正，请用手遮住蓝色镜片，通过红色镜片进行观察，然后拖动滑块到图像刚好完全消失的位置点右侧“红色箭头”!");
        CurrentColor = Color.green;
        CurrentVal = 1;
        Slider.value = 0;
        centerImage.sprite = sprites[Random.Range(0, sprites.Length)];
        CurrentStep++;
        TipsController.Play("颜色校正2");
    }
    void Step2()
    {
        Gammar_Green = CurrentVal;
        dialog_txt.text = TipsController.Text("绿色校正完成!\n现在开始进行蓝颜色校正，请用手遮住蓝色镜片，通过红色镜片进行观察，然后拖动滑块到图像刚好完全消失的位置点右侧“红色箭头”!");
        CurrentColor = Color.blue;
        CurrentVal = 1;
        Slider.value = 0;
        centerImage.sprite = sprites[Random.Range(0, sprites.Length)];
        CurrentStep++;
        TipsController.Play("颜色校正3");
    }
    void Step3()
    {
        Gammar_Blue = CurrentVal;
        Edata.SetData("r", Gammar_Red.ToString());
        Edata.SetData("g", Gammar_Green.ToString());
        Edata.SetData("b", Gammar_Blue.ToString());
        Edata.SetData("isColorCheck", "1");
        dialog_txt.text = TipsController.Text("全部校正完成，即将返回游戏大厅...");
        // Both the coroutine and Step4 return to the main lobby; an extra OK click during the
        // five-second wait returns at once.
        StartCoroutine(Back());
        CurrentStep++;
        TipsController.Play("颜色校正4");
    }
    void Step4()
    {
        CurrentStep++;
        BVController.UI.BackMainGame();
    }

    IEnumerator Back()
    {
        yield return new WaitForSeconds(5);
        BVController.UI.BackMainGame();
    }

    void SetShaderParam()
    {
        centerImage.material.SetColor("_Color", CurrentColor);
        centerImage.material.SetFloat("_Gammar", CurrentVal);
    }

    /// <summary>
    /// 设置Gammar值
    /// </summary>
    public static void SetGammar(Material material)
    {
        try
        {
            float r = float.Parse(Edata.GetData("r", "0"));
            float g = float.Parse(Edata.GetData("g", "0"));
            float b = float.Parse(Edata.GetData("b", "0"));
            // When all three channels are zero, the material gets white; otherwise the saved
            // values become the colour channels, with alpha 1. Parse failures are only logged, and
            // the material is left unchanged.
            if (r == 0 && g == 0 && b == 0)
            {
                material.SetColor("_GammarRGB", Color.white);
                return;
            }
            else
            {
                Color color;
                color.r = r;
                color.g = g;
                color.b = b;
                color.a = 1;
                material.SetColor("_GammarRGB", color);
            }
        }
        catch(System.Exception ex)
        {
            Debug.Log(ex.Message);
            Debug.Log(ex.StackTrace);
        }

    }

    public void CloseModal()
    {
        modal.SetActive(false);
    }
}
