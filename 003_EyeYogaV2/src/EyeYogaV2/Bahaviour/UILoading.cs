/*
 * Shows a loading text that switches to a longer please-wait message three seconds after each
 * enable.
 */
using UnityEngine;

namespace EyeYogaV2.Bahaviour
{

    public class UILoading : MonoBehaviour
    {
        [SerializeField]
        private UnityEngine.UI.Text text;

        void OnEnable()
        {
            text.text = "Loading...";

            // Cancelling first restarts the timer on each re-enable.
            CancelInvoke("ShowLangTimeHint");

            Invoke("ShowLangTimeHint", 3);
        }

        void ShowLangTimeHint()
        {
            text.text = "正在加载您的数据，请稍等片刻...";
        }
    }

}
