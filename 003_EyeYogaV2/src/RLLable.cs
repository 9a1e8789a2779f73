/*
 * Shows stereo left/right labels only in treatment stage 1 or when isSpecialShow is set, and
 * configures its two SteroUI components for the left and right sides on the eye-mask layer.
 */
using JALLERO.Stero;
using UnityEngine;
public class RLLable : MonoBehaviour
{
    public SteroUI steroUILeft;
    public SteroUI steroUIRight;

    [Header("特殊情况下显示")]
    public bool isSpecialShow = false;

    private void Awake()
    {
        // Visibility is decided once, on wake; a later stage change does not re-evaluate it.
        if (EyeYogaV2.Engine.TreatManager.currentStage == 1 || isSpecialShow)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        steroUILeft.useObjectActive = true;
        steroUIRight.useObjectActive = true;
        steroUILeft.steroSide = SteroSide.Left;
        steroUIRight.steroSide = SteroSide.Right;
        steroUILeft.steroLayer = SteroLayer.LeadDornlabelsEyeMask;
        steroUIRight.steroLayer = SteroLayer.LeadDornlabelsEyeMask;
    }

    // Update is called once per frame
    void Update()
    {
        // Reasserted every frame, overriding any other change to the sides.
        steroUILeft.steroSide = SteroSide.Left;
        steroUIRight.steroSide = SteroSide.Right;
    }
}
