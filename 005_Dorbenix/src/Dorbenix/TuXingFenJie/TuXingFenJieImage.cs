/*
 * Turns one toggle picture in the shape game into a pickable item. Each time it is enabled, it
 * clears its toggle and copies its own sprite into its first child's Image and into sprite, which
 * is the field IconTarget compares. IsSelect follows the toggle's value.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dorbenix.TuXingFenJie
{
    public class TuXingFenJieImage : MonoBehaviour
    {
        private Image imgT;
        private Image imgC;
        private Toggle tglT;
        public Sprite sprite;

        public bool IsSelect = false;

        void Start()
        {
            // The listener is added in Start, which runs after the first OnEnable, so that first
            // reset of isOn does not go through it; it does go through on later enables.
            tglT = GetComponent<Toggle>();
            tglT.onValueChanged.AddListener(OnToggleSelectOrNot);
        }

        private void OnToggleSelectOrNot(bool arg0)
        {
            IsSelect = arg0;
        }

        private void OnEnable()
        {
            tglT = GetComponent<Toggle>();
            tglT.isOn = false;

            imgT = GetComponent<Image>();
            imgC = transform.GetChild(0).GetComponent<Image>();

            sprite = imgT.sprite;
            imgC.sprite = imgT.sprite;
        }

        /// <summary>
        /// 设置图片为未选中
        /// </summary>
        public void ResetToggleIsOnToFalse()
        {
            tglT.isOn = false;
        }
    }
}
