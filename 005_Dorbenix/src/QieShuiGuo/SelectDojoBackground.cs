using UnityEngine;
using UnityEngine.UI;

namespace QieShuiGuo
{
    /// <summary>
    /// Cycles the dojo (menu) background through its images, wrapping at both ends.
    /// </summary>
    public class SelectDojoBackground : MonoBehaviour
    {
        public static SelectDojoBackground instance;

        public Image background;
        public Sprite[] dojoBackgrounds;
        public int index;

        void Awake()
        {
            instance = this;
        }

        public void ChangeDojoBGNext()
        {
            // An empty dojoBackgrounds makes % throw DivideByZeroException.
            index = (index + 1) % dojoBackgrounds.Length;
            background.sprite = dojoBackgrounds[index];
        }

        public void ChangeDojoBGPrevious()
        {
            // Adding Length keeps the result non-negative, because C# % keeps the sign. With 4
            // images, index 0 gives (-1 + 4) % 4 = 3.
            index = (index - 1 + dojoBackgrounds.Length) % dojoBackgrounds.Length;
            background.sprite = dojoBackgrounds[index];
        }
    }
}
