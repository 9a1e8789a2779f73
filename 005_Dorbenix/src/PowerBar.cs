/*
 * Turns a UI slider into a shot-power count out of 22 bars, kept in the static restBars for other
 * code to read; a mask object can cover the slider.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PowerBar : MonoBehaviour
{
    private int totalBars = 22;//最大条数
    public static int restBars = 22;
    private int lastRestBars;
    public Slider slider;//进度条
    public Image sliderContext;//进度条
    public GameObject maskSlider;

    private void Start()
    {
        restBars = totalBars;
        slider.onValueChanged.AddListener(OnSliderValueChanged);
    }

    /// <summary>
    /// 打开力度条
    /// </summary>
    /// <param name="isMask"></param>
    public void ShowPowerBar(bool isMask)
    {
        maskSlider.SetActive(isMask);
    }

    /// <summary>
    /// 监听
    /// </summary>
    /// <param name="value"></param>
    private void OnSliderValueChanged(float value)
    {
        // The cast truncates, so a value of 0.5 gives 11 bars and only 1.0 gives all 22.
        restBars = (int)(value * totalBars);
        sliderContext.fillAmount = value;
    }
}
