using UnityEngine;
using UnityEngine.UI;

namespace ShuDu
{
    /// <summary>
    /// 数独格子：显示数字；被隐藏的格子点击后选中，等待填入数字
    /// </summary>
    public class Ceil : MonoBehaviour
    {
        public int num;
        public bool isCorrect;
        public GameObject clickedImg;
        public Text numText;
        private bool isHide;

        private void Awake()
        {
            GetComponent<Button>().onClick.AddListener(OnClickCeil);
        }

        public void Init()
        {
            isHide = false;
            // Shows the answer; only Hide clears the text.
            numText.text = num.ToString();
            clickedImg.SetActive(false);
        }

        public void Hide()
        {
            isHide = true;
            numText.text = "";
        }

        private void OnClickCeil()
        {
            // 只有隐藏的格子可以填数字
            if (!isHide) return;
            // Selection goes through MainAction before the highlight is shown.
            MainAction.instance.ClickCeil(this);
            clickedImg.SetActive(true);
        }

        /// <summary>
        /// 填入数字，与答案相同才算正确
        /// </summary>
        public void SetNum(int n)
        {
            // A hidden cell stays hidden after filling, so it can be selected and refilled.
            numText.text = n.ToString();
            // Within this class, isCorrect changes only here; a cell never filled keeps whatever
            // value it had.
            isCorrect = n == num;
        }
    }
}
