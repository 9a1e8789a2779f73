/*
 * Configures the shared BVController UI in Awake, sets the score to 0 in Start, and each frame
 * refreshes the offset text and counts a 180-second total down.
 */
using EyeYogaV2.Bahaviour;
using EyeYogaV2.Engine;
using JALLERO;
using JALLERO.Stero;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

public class LTS_JianShuiGuoNew : MonoBehaviour
{
    [FormerlySerializedAs("canvasScalear")]
    public CanvasScaler canvasScaler;
    public RandomPoint randomPoint;
    public Text BottomTips;

    //总时间
    float time_total = 180f;
    void Awake()
    {
        BVController.UI.EnableTipsPanel = true;
        BVController.UI.EnableTimeText = true;
        BVController.UI.EnableRankPanel = true;
        BVController.UI.EnableScoreText = true;
        BVController.UI.EnableGuanKaText = false;
        BVController.UI.EnableCloseBtn = true;
        BVController.UI.EnableStopTips = true;
        
        // Called after the Enable flags are set, which InitUI presumably reads.
        BVController.InitUI();
    }
    void Start()
    {
        BVController.UI.SetScoreText("0");
    }
    void Update()
    {
        randomPoint.GetOffset(0);
        randomPoint.GetOffset(1);
        
        BVController.SetOffsetString2();
        if (time_total > 0)
        {
            time_total -= Time.deltaTime;
            // Whole seconds are rounded up, so 179.2 seconds left shows 180.
            BVController.UI.SetTimeText(Mathf.CeilToInt(time_total).ToString());
        }
        else
            BVController.UI.OpenGameoverPanel("游戏结束");
        
    }
}
