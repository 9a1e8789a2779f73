/*
 * A static variant of the E arrow. Raising Level re-rolls its direction and jumps it to a random
 * spot in the ±800 by ±450 area. Three resizes it by the same every-third-step rule as E3_017,
 * with scale clamped between 0.1 and 1. Init must run first to cache the Image and RectTransform.
 */
using UnityEngine;
using UnityEngine.UI;

namespace sjjx_017
{
    public class E_017 : MonoBehaviour
    {
        public Arrow arrow = Arrow.Up;
        private Image imgE;
        private RectTransform imgERectTrans;
        private float x = 200;
        private float y = 200;
        private int level = 1;
        public int surenum = 5;
        private int three = 1;
        public int Level
        {
            get { return level; }
            set
            {
                // Up to 15, each level change rotates and moves the E and sets surenum to 5 plus
                // the level. Above 15, the level resets to 1 and the parent GameRoot_017 ends the
                // game.
                if (value <= 15)
                {
                    level = value;
                    RotateE();
                    RDLocalPos();
                    surenum = 5 + level;
                }
                else
                {
                    level = 1;
                    transform.parent.GetComponent<GameRoot_017>().GameOver();
                }
            }
        }
        public int Three
        {
            get
            {
                return three;
            }
            set
            {
                if (value == 1)
                {
                    SiziE(1.2f);
                }
                // Uses the stored three before the assignment below, so a step from 3 shrinks by
                // 0.8.
                if (three % 3 == 0)
                {
                    SiziE(0.8f);
                }
                // The clamp is judged on x only and applied to both axes.
                if (imgE.transform.localScale.x <= 0.1f)
                {
                    imgE.transform.localScale = new Vector2(0.1f, 0.1f);
                }
                else if (imgE.transform.localScale.x > 1f)
                {
                    imgE.transform.localScale = new Vector2(1, 1);
                }
                three = value;
            }
        }
        public void Init()
        {
            imgE = transform.GetComponent<Image>();
            imgERectTrans = transform.GetComponent<RectTransform>();
        }
        public void RotateE()
        {
            int a = Random.Range(1, 5);
            float x = imgE.transform.localRotation.x;
            float y = imgE.transform.localRotation.y;
            // Zeroing first makes the Rotate below set an absolute facing.
            imgE.transform.localEulerAngles = Vector3.zero;
            arrow = (Arrow)a;

            switch ((Arrow)a)
            {
                case Arrow.None: print("没有这个方法"); break;
                case Arrow.Up:
                    imgE.transform.Rotate(new Vector3(x, y, Constans_017.ArrowUp));
                    break;
                case Arrow.Down:
                    imgE.transform.Rotate(new Vector3(x, y, Constans_017.ArrowDown));
                    break;
                case Arrow.Left:
                    imgE.transform.Rotate(new Vector3(x, y, Constans_017.ArrowLeft));
                    break;
                case Arrow.Right:
                    imgE.transform.Rotate(new Vector3(x, y, Constans_017.ArrowRight));
                    break;
            }
        }
        public void RDLocalPos()
        {
            // The float Random.Range includes both ends, so positions span -800 to 800 and -450 to
            // 450.
            float x = Random.Range(-Constans_017.WidePos, Constans_017.WidePos);
            float y = Random.Range(-Constans_017.HightPos, Constans_017.HightPos);

            imgE.transform.localPosition = new Vector3(x, y, transform.localPosition.z);
        }
        public void SiziE(float f)
        {
            // Compounds with the current scale, for example 1.2 then 0.8 gives 0.96.
            imgE.transform.localScale = new Vector2(imgE.transform.localScale.x * f, imgE.transform.localScale.y * f);
        }
    }
}
