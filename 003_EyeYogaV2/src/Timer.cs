/*
 * Shows the remaining training time on screen every frame once the main scene has loaded. It uses
 * the Chinese layout when TipsController.curr_words_key is "cn" and the English layout otherwise.
 * In the English layout, a change in FilePath.IsPLAY slides two images in or out with DOTween
 * tweens. The static _Instance set in Awake lets Show and Hide toggle the object from anywhere.
 */
using EyeYogaV2.Engine;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Timer : MonoBehaviour {

    public static Timer _Instance;
    public GameObject cn;
    public GameObject en;
    public Image imageEN;
    public Image imageENPlay;
    public Text textCN;
    public Text textEN;
    public Text textENPlay;

    void Awake () {
        _Instance = this;
        // The object hides itself right after registering, so it stays invisible until Show is
        // called.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 0 means the images were last sent to their hidden positions and 1 to their shown positions;
    /// testing it first starts each tween pair only once per IsPLAY change.
    /// </summary>
    public int state = 0;

    void Start () {
        state = 0;
    }

    void Update () {

        if (!SceneManager.mainscene_loaded) {
            return;
        }

        // Example: UseTime 125 gives minute 2 and second 125 − 120 = 5, displayed as "02" and
        // "05".
        var minute = Mathf.Floor (TreatManager.UseTime / 60);
        var second = Mathf.Floor (TreatManager.UseTime - minute * 60);

        if (TipsController.curr_words_key == "cn") {
            cn.SetActive (true);
            en.SetActive (false);
            textCN.text = string.Format ("<color=blue>{0}</color>剩余训练时间<color=blue>{1}</color>分<color=blue>{2}</color>秒",
                TreatManager.GetSceneType (),
                minute.ToString ("00"),
                second.ToString ("00"));
        } else {
            cn.SetActive (false);
            en.SetActive (true);
            textEN.text = string.Format ("<color=blue>{0}</color>\nRemaining\ntraining time\n<color=blue>{1}</color>Min<color=blue>{2}</color>Sec",
                TreatManager.GetSceneType (),
                minute.ToString ("00"),
                second.ToString ("00"));
            textENPlay.text = string.Format ("{0}:{1}",
                minute.ToString ("00"),
                second.ToString ("00"));

            if (FilePath.IsPLAY) {
                if (state == 0) {
                    state = 1;
                    //showNew
                    imageEN.rectTransform.DOAnchorPosX (1047, 0.2f);
                    // The delay equals the first tween's duration, so the two images move one
                    // after the other.
                    imageENPlay.rectTransform.DOAnchorPosX (828, 0.2f).SetDelay (0.2f);
                    return;
                }
            } else {
                if (state == 1) {
                    state = 0;
                    //hideNew
                    imageEN.rectTransform.DOAnchorPosX (770, 0.2f);
                    imageENPlay.rectTransform.DOAnchorPosX (997, 0.2f).SetDelay (0.2f);
                    return;
                }
            }
        }

    }

    public static void Show () {

        // Needs a Timer whose Awake has already run; otherwise _Instance is null and this throws.
        _Instance.gameObject.SetActive (true);
    }

    public static void Hide () {

        _Instance.gameObject.SetActive (false);
    }

}
