using JALLERO.Stero;
using UnityEngine;
public class RLLable2D : MonoBehaviour
{
    public Stero2D stero2DLeft;
    public Stero2D stero2DRight;
    // Start is called before the first frame update
    void Start()
    {
        // This runs in Start, not Awake, so the object is active for its first frame and is hidden
        // only afterwards.
        if (EyeYogaV2.Engine.TreatManager.currentStage == 1)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Set every frame to keep the stereo settings in place.
        stero2DLeft.useObjectActive = true;
        stero2DRight.useObjectActive = true;
        stero2DLeft.steroSide = SteroSide.Left;
        stero2DRight.steroSide = SteroSide.Right;
    }
}
