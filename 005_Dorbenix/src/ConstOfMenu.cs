/*
 * Builds a GUI matrix that scales an 800x480 design to the screen height and centres it
 * horizontally.
 */
using UnityEngine;

public class ConstOfMenu : MonoBehaviour
{
    public static float desiginWidth = 800;
    public static float desiginHeight = 480;
    public static Matrix4x4 getMatrix() {
        Matrix4x4 matrixScreen = Matrix4x4.identity;
        // Example: at 1920x1080 the scale is 2.25, the design spans 1800 pixels, so xOffset is 60;
        // a narrower screen gives a negative offset.
        float xOffset = (Screen.width - desiginWidth * Screen.height / desiginHeight) / 2;

        matrixScreen.SetTRS(new Vector3(xOffset, 0, 0), Quaternion.identity,
            new Vector3(Screen.height / desiginHeight, Screen.height / desiginHeight, 1));
        return matrixScreen;
    }

    public static Matrix4x4 getInvertMatrix() {
        return Matrix4x4.Inverse(getMatrix());
    }
}
