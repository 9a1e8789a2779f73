/*
 * Holds a target letter in its child Text and serves as the drop place for letter tiles, which
 * become its children when placed. SlotIsFull and SlotStoreLetter look at the first tile found
 * beneath it; with no tile, SlotStoreLetter returns an empty string.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dorbenix.ZhaoZiMu
{
    public class ImageSlot : MonoBehaviour
    {
        private Text letterText;
        void Start()
        {
            letterText = GetComponentInChildren<Text>();
        }

        public void SetSlotLetter(string letter)
        {
            if (letterText == null)
            {
                letterText = GetComponentInChildren<Text>(true);
            }
            letterText.text = letter;
        }

        public string GetSlotLetter()
        {
            return letterText.text;
        }

        public bool SlotIsFull()
        {
            if (transform.GetComponentInChildren<ImageItem>() == null)
            {
                return false;
            }
            return true;
        }
        public string SlotStoreLetter()
        {
            ImageItem item = transform.GetComponentInChildren<ImageItem>();
            if (item != null)
            {
                return item.GetLetter();
            }
            return string.Empty;
        }
    }
}
