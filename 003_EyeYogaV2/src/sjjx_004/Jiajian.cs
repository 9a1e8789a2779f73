/*
 * Picks a random operator for the arithmetic question. ChongZhiJiaJian draws 0 or 1 (Range's int
 * upper bound is exclusive), shows the plus or minus image, and stores "+" or "-" in s for
 * GameController. It runs in Awake and again at the start of every question.
 */
using UnityEngine;
using UnityEngine.UI;

namespace sjjx_004
{
    public class Jiajian : MonoBehaviour
    {
        public string s;
        public string id;
        public GameObject sumImg;
        public GameObject subImg;
        void Awake()
        {
            ChongZhiJiaJian();
        }

        public void ChongZhiJiaJian()
        {
            int num = UnityEngine.Random.Range(0, 2);
            if (num == 0)
            {
                sumImg.SetActive(true);
                subImg.SetActive(false);
                s = "+";
            }
            if (num == 1)
            {
                subImg.SetActive(true);
                sumImg.SetActive(false);
                s = "-";
            }
        }
    }
}
