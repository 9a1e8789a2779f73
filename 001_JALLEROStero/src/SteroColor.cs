/*
 * Holds the current left-eye, right-eye, background and camera colours as shared static state,
 * picked from two lookup tables by display type and model type. BuildColorPairArray has to fill
 * the tables before Change reads them. Change chooses colours for a steroType and modelType, and
 * ChangeAlpha then sets only the alpha of the two eye colours; it has to run after Change, because
 * every colour Change copies from the tables has an alpha of 1.
 */
using UnityEngine;

namespace JALLERO.Stero
{
    public static class SteroColor
    {
        /// <summary>
        /// One left-eye and right-eye colour entry of ColorPairArray.
        /// </summary>
        public class ColorPair
        {
            public Color ColorLeft;
            public Color ColorRight;
        }

        public static Color ColorLeft;
        public static Color ColorRight;
        public static Color ColorBG;
        public static Color ColorCamera;

        /// <summary>
        /// Indexed [steroType, modelType], with five rows of four entries.
        /// </summary>
        public static ColorPair[,] ColorPairArray;
        /// <summary>
        /// Indexed the same way but with only four rows, so lookups need steroType 0 to 3.
        /// </summary>
        public static Color[,] ColorCameraArray;

        public static float LeftAlpha;
        public static float RightAlpha;

        /// <summary>
        /// While false, ChangeAlpha makes both eye colours opaque and ignores LeftAlpha and
        /// RightAlpha.
        /// </summary>
        public static bool UserAlpha = false;

        // 构建颜色矩阵
        public static void BuildColorPairArray()
        {
            ColorPairArray = new ColorPair[5, 4]; // 左眼,右眼
            // 原始
            ColorPairArray[0, 0] = new ColorPair() { ColorLeft = new Color(1, 1, 1, 1), ColorRight = new Color(1, 1, 1, 1) };
            // Row 0 keeps both eyes white for every model type.
            ColorPairArray[0, 1] = new ColorPair() { ColorLeft = new Color(1, 1, 1, 1), ColorRight = new Color(1, 1, 1, 1) };
            ColorPairArray[0, 2] = new ColorPair() { ColorLeft = new Color(1, 1, 1, 1), ColorRight = new Color(1, 1, 1, 1) };
            ColorPairArray[0, 3] = new ColorPair() { ColorLeft = new Color(1, 1, 1, 1), ColorRight = new Color(1, 1, 1, 1) };
            // 红青色 色彩模式
            ColorPairArray[1, 0] = new ColorPair() { ColorLeft = new Color(1, 0, 0, 1), ColorRight = new Color(0, 1, 1, 1) };
            // In rows 1 to 3, columns 0 and 1 hold the same two colours with left and right
            // swapped, and so do columns 2 and 3, with green as the second colour.
            ColorPairArray[1, 1] = new ColorPair() { ColorLeft = new Color(0, 1, 1, 1), ColorRight = new Color(1, 0, 0, 1) };
            ColorPairArray[1, 2] = new ColorPair() { ColorLeft = new Color(1, 0, 0, 1), ColorRight = new Color(0, 1, 0, 1) };
            ColorPairArray[1, 3] = new ColorPair() { ColorLeft = new Color(0, 1, 0, 1), ColorRight = new Color(1, 0, 0, 1) };
            // 红蓝 色彩模式
            ColorPairArray[2, 0] = new ColorPair() { ColorLeft = new Color(1, 0, 0, 1), ColorRight = new Color(0, 0, 1, 1) };
            ColorPairArray[2, 1] = new ColorPair() { ColorLeft = new Color(0, 0, 1, 1), ColorRight = new Color(1, 0, 0, 1) };
            ColorPairArray[2, 2] = new ColorPair() { ColorLeft = new Color(1, 0, 0, 1), ColorRight = new Color(0, 1, 0, 1) };
            ColorPairArray[2, 3] = new ColorPair() { ColorLeft = new Color(0, 1, 0, 1), ColorRight = new Color(1, 0, 0, 1) };
            // 红青糅 色彩模式
            ColorPairArray[3, 0] = new ColorPair() { ColorLeft = new Color(1, 0, 0, 1), ColorRight = new Color(0, 1, 1, 1) };
            // Row 3 repeats row 1 entry for entry.
            ColorPairArray[3, 1] = new ColorPair() { ColorLeft = new Color(0, 1, 1, 1), ColorRight = new Color(1, 0, 0, 1) };
            ColorPairArray[3, 2] = new ColorPair() { ColorLeft = new Color(1, 0, 0, 1), ColorRight = new Color(0, 1, 0, 1) };
            ColorPairArray[3, 3] = new ColorPair() { ColorLeft = new Color(0, 1, 0, 1), ColorRight = new Color(1, 0, 0, 1) };

            // Row 4, read only for steroType 6, is row 2 with each pair of columns exchanged:
            // column 0 equals row 2 column 1, and column 2 equals row 2 column 3.
            ColorPairArray[4, 0] = new ColorPair() { ColorLeft = new Color(0, 0, 1, 1), ColorRight = new Color(1, 0, 0, 1) };
            ColorPairArray[4, 1] = new ColorPair() { ColorLeft = new Color(1, 0, 0, 1), ColorRight = new Color(0, 0, 1, 1) };
            ColorPairArray[4, 2] = new ColorPair() { ColorLeft = new Color(0, 1, 0, 1), ColorRight = new Color(1, 0, 0, 1) };
            ColorPairArray[4, 3] = new ColorPair() { ColorLeft = new Color(1, 0, 0, 1), ColorRight = new Color(0, 1, 0, 1) };

            ColorCameraArray = new Color[4, 4];
            ColorCameraArray[0, 0] = new Color(0f, 0f, 0f, 1);
            ColorCameraArray[0, 1] = new Color(0f, 0f, 0f, 1);
            ColorCameraArray[0, 2] = new Color(0f, 0f, 0f, 1);
            ColorCameraArray[0, 3] = new Color(0f, 0f, 0f, 1);

            ColorCameraArray[1, 0] = new Color(0f, 0f, 0f, 1);
            ColorCameraArray[1, 1] = new Color(0f, 0f, 0f, 1);
            ColorCameraArray[1, 2] = new Color(0f, 0f, 0f, 1);
            ColorCameraArray[1, 3] = new Color(0f, 0f, 0f, 1);

            // Rows 0 and 1 are opaque black; rows 2 and 3 use magenta for model types 0 and 1 and
            // yellow for 2 and 3.
            ColorCameraArray[2, 0] = new Color(1f, 0f, 1f, 1);
            ColorCameraArray[2, 1] = new Color(1f, 0f, 1f, 1);
            ColorCameraArray[2, 2] = new Color(1f, 1f, 0f, 1);
            ColorCameraArray[2, 3] = new Color(1f, 1f, 0f, 1);

            ColorCameraArray[3, 0] = new Color(1f, 0f, 1f, 1);
            ColorCameraArray[3, 1] = new Color(1f, 0f, 1f, 1);
            ColorCameraArray[3, 2] = new Color(1f, 1f, 0f, 1);
            ColorCameraArray[3, 3] = new Color(1f, 1f, 0f, 1);

        }

        // 根据显示类型改变颜色
        public static void Change(int steroType, int modelType)
        {
            // 视差屏无颜色
            if (steroType == 4 || steroType == 5)
            {
                // Types 4 and 5 only clear the background and camera to transparent black and
                // leave the eye colours as they were.
                ColorBG = new Color(0f, 0f, 0f, 0f);
                ColorCamera = new Color(0f, 0f, 0f, 0f);
            }
            else if (steroType == 6)
            {
                // Type 6 reads row 4 and, unlike the branch below, leaves ColorBG and ColorCamera
                // unchanged.
                ColorLeft = ColorPairArray[4, modelType].ColorLeft;
                ColorRight = ColorPairArray[4, modelType].ColorRight;

            }
            else
            {
                // 非立体视觉 （PC）
                if (SteroController.deviceType == 0)
                {

                    ColorLeft = ColorPairArray[steroType, modelType].ColorLeft;
                    ColorRight = ColorPairArray[steroType, modelType].ColorRight;
                }
                // 立体视觉 （VR,AR）
                else if (SteroController.deviceType == 1)
                {

                    // Tests the controller's steroType rather than the argument; for types 1 and 3
                    // both eyes become white.
                    if (SteroController.steroType == 1)
                    {
                        ColorLeft = new Color(1, 1, 1, 1);
                        ColorRight = new Color(1, 1, 1, 1);
                    }
                    else if (SteroController.steroType == 3)
                    {
                        ColorLeft = new Color(1, 1, 1, 1);
                        ColorRight = new Color(1, 1, 1, 1);
                    }
                    else
                    {
                        ColorLeft = ColorPairArray[steroType, modelType].ColorLeft;
                        ColorRight = ColorPairArray[steroType, modelType].ColorRight;
                    }
                }

                // Runs for every deviceType, including values other than 0 or 1, which leave the
                // eye colours unchanged; steroType must be 0 to 3 here. Change(2, 2) with
                // deviceType 0 gives a red left eye, a green right eye and a yellow background.
                ColorBG = ColorCameraArray[steroType, modelType];
                ColorCamera = ColorCameraArray[steroType, modelType];
            }


        }
        public static void ChangeAlpha()
        {
            if (UserAlpha)
            {
                // Only the alpha changes; the RGB from the last Change call is kept.
                ColorLeft = new Color(ColorLeft.r, ColorLeft.g, ColorLeft.b, LeftAlpha);
                ColorRight = new Color(ColorRight.r, ColorRight.g, ColorRight.b, RightAlpha);

            }
            else
            {
                ColorLeft = new Color(ColorLeft.r, ColorLeft.g, ColorLeft.b, 1f);
                ColorRight = new Color(ColorRight.r, ColorRight.g, ColorRight.b, 1f);
            }
        }
    }
}
