/*
 * Holds a visual-acuity chart as a list of levels with a cursor over it, and builds the optotype
 * texture for each level. RefreshList fills the table of 5-point scale values and pixel widths.
 * RefreshListCommon derives the decimal acuity, its two-decimal label and a millimetre size from
 * distance. CreateE gives each level a material with a generated E texture, cached by value1. Init
 * must run before the cursor methods, since they index eyeValues and read eyeValue. BandWidth and
 * OutPutStringE1 pick a band size and its label from the current level's decimal value.
 */
using EyeYogaV2.Bahaviour;
using EyeYogaV2.Engine;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using JALLERO.Stero;

/// <summary>
/// 检眼-视力检测
/// </summary>
public class VisualCheck : MonoBehaviour
{
    /// <summary>
    /// One level of the chart; value1 and w_pixel come from the table, and RefreshListCommon and
    /// CreateE fill every other field.
    /// </summary>
    public class EyeValue
    {
        public string value1; // 代表值 - 4.5
        public string value2; // 国际值 - 2.0
        public float val; // 代表值 - 解算值
        public float meter; // 视距
        public float w_ui; //E的宽度像素 20 - anchor
        public float h_ui; //E的高度像素 20 - anchor
        public float w_pixel; //E的宽度像素 20 - H
        public float h_pixel; //E的高度像素 20 - H
        public float w_mm; // E的宽度毫米
        public float h_mm; // E的高度毫米
        public Material material;
    }

    /// <summary>
    /// Viewing distance in metres used for every level's meter and w_mm; a change takes effect only
    /// on the next RefreshList.
    /// </summary>
    public float distance = 0.4f;
    public List<EyeValue> eyeValues = new List<EyeValue>();
    public EyeValue eyeValue;
    public int eyeValueIndex = 0;
    public int minValueIndex = 0;
    public int maxValueIndex = 0;
    public int debugerClick;
    /// <summary>
    /// Set in Awake to the latest instance.
    /// </summary>
    public static VisualCheck Instance;
    /// <summary>
    /// Materials cached by value1 across all instances; each level receives its own copy, so the
    /// cached ones are never handed out directly.
    /// </summary>
    public static Dictionary<string, Material> materials = new Dictionary<string, Material>();

    private void Awake()
    {
        Instance = this;
    }

    public void Start()
    {

    }

    public void Init()
    {
        // Rebuilds the table and puts the cursor on the first level, 3.0; maxValueIndex becomes 21
        // for the 22 listed levels.
        RefreshList();
        eyeValueIndex = 0;
        eyeValue = eyeValues[0];
        minValueIndex = 0;
        maxValueIndex = eyeValues.Count - 1;
    }

    public void Next()
    {
        // Next and Prev stop at the ends instead of wrapping, leaving the cursor unchanged.
        if (eyeValueIndex < maxValueIndex)
        {
            eyeValueIndex++;
            eyeValue = eyeValues[eyeValueIndex];
        }
    }

    public void Prev()
    {
        if (eyeValueIndex > minValueIndex)
        {
            eyeValueIndex--;
            eyeValue = eyeValues[eyeValueIndex];
        }
    }

    public void Zero()
    {
        eyeValueIndex = 0;
        eyeValue = eyeValues[0];
    }

    public void SetCurrentByVal2(string value2)
    {
        // The loop doesn't stop at a match, so with duplicate labels the last one wins. value1 3.0
        // and 3.1 both round to "0.01", so "0.01" selects 3.1. With no match the cursor stays
        // where it was.
        foreach (EyeValue eye in eyeValues)
        {
            if (eye.value2 == value2)
            {
                eyeValueIndex = eyeValues.IndexOf(eye);
                eyeValue = eye;
            }
        }
    }

    public void SetCurrentByVal1(string value1)
    {
        // value1 strings in the table are distinct, so at most one level matches.
        foreach (EyeValue eye in eyeValues)
        {
            if (eye.value1 == value1)
            {
                eyeValueIndex = eyeValues.IndexOf(eye);
                eyeValue = eye;
            }
        }
    }

    public bool IsDone()
    {
        // True only on the last level, 5.1.
        return eyeValueIndex == maxValueIndex;
    }

    public void RefreshList()
    {
        eyeValues.Clear();
        // Levels run from 3.0 to 5.1 in 0.1 steps with shrinking pixel widths. The last three
        // share width 3, so CreateE gives them the three-band texture.
        eyeValues.Add(new EyeValue() { value1 = "3.0", w_pixel = 105 });
        eyeValues.Add(new EyeValue() { value1 = "3.1", w_pixel = 100 });
        eyeValues.Add(new EyeValue() { value1 = "3.2", w_pixel = 95 });
        eyeValues.Add(new EyeValue() { value1 = "3.3", w_pixel = 85 });
        eyeValues.Add(new EyeValue() { value1 = "3.4", w_pixel = 80 });
        eyeValues.Add(new EyeValue() { value1 = "3.5", w_pixel = 75 });
        eyeValues.Add(new EyeValue() { value1 = "3.6", w_pixel = 70 });
        eyeValues.Add(new EyeValue() { value1 = "3.7", w_pixel = 65 });
        eyeValues.Add(new EyeValue() { value1 = "3.8", w_pixel = 60 });
        eyeValues.Add(new EyeValue() { value1 = "3.9", w_pixel = 55 });
        eyeValues.Add(new EyeValue() { value1 = "4.0", w_pixel = 50 });
        eyeValues.Add(new EyeValue() { value1 = "4.1", w_pixel = 45 });
        eyeValues.Add(new EyeValue() { value1 = "4.2", w_pixel = 40 });
        eyeValues.Add(new EyeValue() { value1 = "4.3", w_pixel = 35 });
        eyeValues.Add(new EyeValue() { value1 = "4.4", w_pixel = 30 });
        eyeValues.Add(new EyeValue() { value1 = "4.5", w_pixel = 25 });
        eyeValues.Add(new EyeValue() { value1 = "4.6", w_pixel = 15 });
        eyeValues.Add(new EyeValue() { value1 = "4.7", w_pixel = 10 });
        eyeValues.Add(new EyeValue() { value1 = "4.8", w_pixel = 5 });
        eyeValues.Add(new EyeValue() { value1 = "4.9", w_pixel = 3 });
        eyeValues.Add(new EyeValue() { value1 = "5.0", w_pixel = 3 });
        eyeValues.Add(new EyeValue() { value1 = "5.1", w_pixel = 3 });
        // Derived fields are filled before the textures are made; CreateE itself reads only value1
        // and w_pixel.
        RefreshListCommon();
        CreateE();
    }

    public void RefreshListCommon()
    {
        foreach (EyeValue eye in eyeValues)
        {
            // InvariantCulture keeps "4.5" parsing as 4.5 whatever the system's decimal separator.
            float int_val = float.Parse(eye.value1, CultureInfo.InvariantCulture);
            // val = 10^(value1 - 5): 5.0 gives 1, 4.0 gives 0.1, and 5.1 gives about 1.259.
            eye.val = Mathf.Pow(10f, int_val - 5);
            // Rounded to two decimals for the label: 1.259 becomes 1.26, and 4.5 (0.316) becomes
            // 0.32.
            float int_val_record = Mathf.RoundToInt(eye.val * 100) / 100f;
            eye.value2 = int_val_record.ToString(CultureInfo.InvariantCulture);
            // Whole numbers would print as "1" and "2", so these get a fixed decimal.
            if (int_val_record == 1) eye.value2 = "1.0";
            if (int_val_record == 2) eye.value2 = "2.0";
            eye.meter = distance;
            // 10 * tan(half of 1/val arcminute) * distance in mm approximates 5/val arcminutes
            // seen at that distance. For val 1 at 0.4 m, 4000 * tan(0.5') gives about 0.58 mm.
            eye.w_mm = 10 * distance * 1000f * Mathf.Tan(Mathf.PI / 180f / (eye.val * 60) / 2f);
            eye.h_mm = eye.w_mm;
            // The pixel and UI sizes are taken from the table's w_pixel, not from w_mm.
            eye.h_pixel = eye.w_pixel;
            eye.w_ui = eye.w_pixel;
            eye.h_ui = eye.w_ui;
        }
    }

    public float BandWidth()
    {
        // 50 - 100
        float q = eyeValue.val;
        // Screen.height is divided as an integer: on a 1080-pixel screen the bands give 67, 54,
        // 41, 27, 14 and 9. A NaN val fails every comparison and returns 50.
        if (q < 0.1f)
        {
            return Screen.height / 16;
        }
        else if (q >= 0.1f && q < 0.3f)
        {
            return Screen.height / 20;
        }
        else if (q >= 0.3f && q < 0.5f)
        {
            return Screen.height / 26;
        }
        else if (q >= 0.5f && q < 0.7f)
        {
            return Screen.height / 40;
        }
        else if (q >= 0.7f && q < 0.9f)
        {
            return Screen.height / 74;
        }
        else if (q >= 0.9f)
        {
            return Screen.height / 120;
        }
        else
        {
            return 50;
        }
    }

    /// <summary>
    /// eye 0 places the rect at x -200, eye 1 at x 200 and any other value at the centre;
    /// rightMark, when given, gets the same position.
    /// </summary>
    public static void SetRectTransformByEye(int eye, RectTransform rectTransform, RectTransform rightMark = null)
    {
        if (eye == 0)
        {
            rectTransform.anchoredPosition = new Vector2(-200, 0);
        }
        else if (eye == 1)
        {
            rectTransform.anchoredPosition = new Vector2(200, 0);
        }
        else
        {
            rectTransform.anchoredPosition = new Vector2(0, 0);
        }
        if (rightMark != null)
        {
            if (eye == 0)
            {
                rightMark.anchoredPosition = new Vector2(-200, 0);
            }
            else if (eye == 1)
            {
                rightMark.anchoredPosition = new Vector2(200, 0);
            }
            else
            {
                rightMark.anchoredPosition = new Vector2(0, 0);
            }
        }
    }

    public string OutPutStringE1()
    {
        // 0.1 0.1 0.3 0.4 0.5 0.6 0.7 0.8 0.9  1 
        float q = eyeValue.val;
        // The middle bands use the same ranges as BandWidth. Values that match
        // none fall through to the last branch.
        if (q < 0.1f) //0.1
        {
            // The second number of each label equals the divisor BandWidth uses for the same band.
            return "空间频率：26 * 16";
        }
        else if (q >= 0.1f && q < 0.3f) //0.15
        {
            return "空间频率：32 * 20";
        }
        else if (q >= 0.3f && q < 0.5f) //0.25
        {
            return "空间频率：42 * 26";
        }
        else if (q >= 0.5f && q < 0.7f) //0.45 0.55
        {
            return "空间频率：64 * 40";
        }
        else if (q >= 0.7f && q < 0.9f) //0.65 0.75
        {
            return "空间频率：118 * 74";
        }
        else if (q >= 0.9f) // 0.85 0.95 1
        {
            return "空间频率：192 * 120";
        }
        else
        {
            // Reached only when val is NaN; it reuses the lowest band's label.
            return "空间频率：26 * 16";
        }
    }

    private void CreateE()
    {

        foreach (EyeValue eye in eyeValues)
        {
            Material material;
            // The cache is keyed by value1 only, so a later RefreshList reuses the textures made
            // the first time for each value1.
            if (materials.ContainsKey(eye.value1))
            {
                material = materials[eye.value1];
            }
            else
            {
                material = new Material(SteroController.GetMaterial("E"));
                // Widths of 5 or more get a five-band E; smaller ones, here the 3-pixel levels,
                // get three bands.
                int width = Mathf.CeilToInt(eye.w_pixel);
                Texture2D texture2d;
                if (width >= 5)
                {
                    texture2d = Create5(width);
                }
                else
                {
                    texture2d = Create3(width);
                }
                material.SetTexture("_MainTex", texture2d);
                materials.Add(eye.value1, material);
            }
            // Each level gets its own Material copy, so changes to one level's material don't
            // reach the cache.
            eye.material = new Material(material);
        }
    }

    private Texture2D Create5(int width)
    {
        Texture2D texture2d = new Texture2D(width, width);
        texture2d.filterMode = FilterMode.Point;
        // Splits the height into three bars and two gaps that always sum to width. 25 gives
        // 5,5,5,5,5; 26 gives bars of 4 and gaps of 7; 27 gives gaps of 6; 28 gives bars of 6; 29
        // gives gaps of 7.
        int w3 = width / 5;
        int w4 = width % 5;
        int sp1 = w3;
        if (w4 == 4) // sp1+2
        {
            sp1 += 2;
        }
        else if (w4 == 3) // w3+1
        {
            w3++;
        }
        else if (w4 == 2) // sp1+1
        {
            sp1++;
        }
        else if (w4 == 1) // w3-1, sp1+2
        {
            w3--;
            sp1 += 2;
        }

        int start = 0;
        int end = 0;

        // Rows are filled upward from the texture's bottom row as bar, gap, bar, gap, bar, each
        // across the full width.
        start = 0;
        end = start + w3;
        SetPix(start, end, width, texture2d, Color.black);
        start = end;
        end = start + sp1;
        SetPix(start, end, width, texture2d, Color.white);
        start = end;
        end = start + w3;
        SetPix(start, end, width, texture2d, Color.black);
        start = end;
        end = start + sp1;
        SetPix(start, end, width, texture2d, Color.white);
        start = end;
        end = start + w3;
        SetPix(start, end, width, texture2d, Color.black);

        // Blackens the first w3 columns as the spine joining the bars, leaving the E open on the
        // right side.
        SetPixCol(w3, width, texture2d, Color.black);

        texture2d.Apply();
        return texture2d;
    }

    private Texture2D Create3(int width)
    {
        Texture2D texture2d = new Texture2D(width, width);
        texture2d.filterMode = FilterMode.Point;
        // Two bars and one gap that sum to width: 3 gives 1,1,1; 4 gives a gap of 2; 5 gives bars
        // of 2.
        int w3 = width / 3;
        int w4 = width % 3;
        int sp1 = w3;
        if (w4 == 2) // w3+1
        {
            w3++;
        }
        else if (w4 == 1) //sp1+1
        {
            sp1++;
        }

        int start = 0;
        int end = 0;

        start = 0;
        end = start + w3;
        SetPix(start, end, width, texture2d, Color.black);
        start = end;
        end = start + sp1;
        SetPix(start, end, width, texture2d, Color.white);
        start = end;
        end = start + w3;
        SetPix(start, end, width, texture2d, Color.black);

        SetPixCol(w3, width, texture2d, Color.black);

        texture2d.Apply();
        return texture2d;
    }


    private Texture2D CreateC(int width)
    {
        Texture2D texture2d = new Texture2D(width, width);
        texture2d.filterMode = FilterMode.Point;
        // Draws a ring between radius r = width/4 and mid = width/2 from the centre; width 40
        // gives black where the floored distance is 11 to 19.
        int mid = width / 2;
        int r = width / 4;
        // 圆环
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < width; j++)
            {
                int h = Mathf.FloorToInt(Mathf.Sqrt(Mathf.Pow(i - mid, 2) + Mathf.Pow(j - mid, 2))); // 勾股定理
                if (h < mid && h > r)
                {
                    texture2d.SetPixel(i, j, Color.black);
                }
                else
                {
                    texture2d.SetPixel(i, j, Color.white);
                }
            }
        }

        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < width; j++)
            {
                // Clears a gap where x is greater than mid, on rows with |y - mid| < r/2; for
                // width 40 those are rows 16 to 24.
                if (i > mid)
                {
                    int a = Mathf.Abs(j - mid);
                    if (a < r / 2)
                    {
                        texture2d.SetPixel(i, j, Color.white);
                    }
                }
            }
        }
        texture2d.Apply();
        return texture2d;
    }

    /// <summary>
    /// Fills rows from row_start up to row_end, exclusive, across all w columns.
    /// </summary>
    private void SetPix(int row_start, int row_end, int w, Texture2D texture2D, Color color)
    {
        for (int i = 0; i < w; i++)
        {
            for (int j = row_start; j < row_end; j++)
            {
                texture2D.SetPixel(i, j, color);
            }
        }
    }
    // 设置竖线
    private void SetPixCol(int col_end, int w, Texture2D texture2D, Color color)
    {
        // Fills columns from 0 up to col_end, exclusive, over all w rows.
        for (int i = 0; i < col_end; i++)
        {
            for (int j = 0; j < w; j++)
            {
                texture2D.SetPixel(i, j, color);
            }
        }
    }
}
