/*
 * Holds red and blue colors set in Awake, exposing the most recently awakened instance statically.
 */
using UnityEngine;

public class Color_elus_tss : MonoBehaviour
{
    public static Color_elus_tss Instance;

    public Color color_Red;
    public Color color_Blue;

    void Awake()
    {
        Instance = this;
        color_Red = new Color(255, 0, 0, 255);
        color_Blue = new Color(0, 0, 255, 255);
    }
}
