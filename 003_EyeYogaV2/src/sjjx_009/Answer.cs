/*
 * Holds the target fish type, shown as the sprite of the first child Image, and the number of
 * correct catches still needed (sum), which grows as the level rises.
 */
using UnityEngine;
using UnityEngine.UI;

namespace sjjx_009
{
    public class Answer : MonoBehaviour
    {
        private int fishanswer;

        public GameObject[] sprites;
        public int sum = 3;
        private int level;
        public int Fishanswer
        {
            set
            {
                fishanswer = value;
                // The value indexes sprites, so it must fall within sprites' bounds; callers pass
                // 0 to 4.
                transform.GetChild(0).GetComponent<Image>().sprite= sprites[fishanswer].
                    GetComponent<Image>().sprite;
                transform.GetChild(0).GetComponent<Image>().SetNativeSize();
            }

            get { return fishanswer; }
        }

        public int Level { get => level; set {
                level = value;
               // Below level 15, each level adds 3 + level to sum, capped at 10; sum 0 at level 2
               // becomes 5, and at level 8 it caps at 10. From level 15 on, sum is left unchanged.
               if (value<15)
                {
                    sum += 3 + level;
                    if (sum > 10)
                    {
                        sum = 10;
                    }
                }
                    }
        }
    }
}
