/*
 * Sets the red, green and blue channels of the attached Image's colour to one brightness value
 * while keeping its alpha, once at start and again on each AdjustBrightness call.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class BrightnessAdjuster : MonoBehaviour
{
    public float brightness = 1.0f; // 默认亮度为1.0f

    void Start()
    {
        AdjustBrightness(brightness); // 初始化亮度
    }

    public void AdjustBrightness(float newBrightness)
    {

        Image panelImage = GetComponent<Image>();

        // 获取当前颜色
        Color color = panelImage.color;

        // 调整亮度
        color.r = color.g = color.b = newBrightness;

        // 应用新的颜色到Panel上
        panelImage.color = color;
    }
}
