/*
 * Keeps red and blue colors that share one alpha, which fades by 30 percent on each ColorChange
 * call, reached through a static Instance.
 */
using UnityEngine;

public class Color_zpp : MonoBehaviour
{
   public static Color_zpp Instance;

   private int colorA = 255;

    public Color color_Red;
    public Color color_Blue;
    void Awake()
    {
        Instance = this;
    }

    public void ColorChange()
    {
        // The multiply is truncated to an int: 255 becomes 178, then 124, then 86 over three
        // calls. Until the first call both colors keep their defaults.
        colorA = (int)(colorA*0.7f);
        color_Red = new Color32(255, 0, 0, (byte)colorA);
        color_Blue = new Color32(0, 0, 255, (byte)colorA);
        Debug.Log("ColorA :" + colorA.ToString());
        Debug.Log(color_Red);
        Debug.Log(color_Blue);

    }
}
