/*
 * Runs the six check scenes in checkSceneArray in a fixed order. InitAllCheck resets the shared
 * flag and index. LoadScene clears the last results in TreatManager and opens the scene at the
 * current index. SceneFinish is called as each check ends: it uploads that scene's record,
 * advances the index and loads the next scene.
 */
using EyeYogaV2.Engine;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AllCheck : MonoBehaviour
{
    public static AllCheck _ins;


    public static string[] checkSceneArray = new string[] { "visualchack", "CSFcheck", "simultaneousvisioncheck", "eyepositioncheck", "fusioncheck", "stereopsischeck" };

    public static bool enableAllCheck;
    public static int currentCheckIndex;

    public void Awake()
    {
        if (_ins == null){
            _ins = this;
        }
    }
    public static void InitAllCheck()
    {
        enableAllCheck = true;
        currentCheckIndex = 0;
    }

    public void LoadScene()
    {
        TreatManager.lastCheckResult = "";
        TreatManager.lastCheckDetails = "";
        TreatManager.lastGaborCheckResult = "";
        EyeYogaV2.Engine.SceneManager.LoadScene(checkSceneArray[currentCheckIndex]);
    }

    public void SceneFinish()
    {
        // Index 5 is the last of the six scenes, so finishing it ends the run with a message and a
        // return to the main screen instead of loading another scene.
        if(currentCheckIndex == 5)
        {
            MessageBox.ShowMessageBox("全部检测已完成", null, null, MessageBox.Style.OK, MessageBox.MessageLavel.None);
            enableAllCheck = false;
            TreatManager.BackToMain();
            return;
        }
        StartCoroutine(BLL.UpCheckRecordAdmin(
                    EyeYogaV2.Engine.SceneManager.currentSceneInfo
                ));
        TipsController.StopPlay();
        currentCheckIndex++;
        LoadScene();
    }
}
