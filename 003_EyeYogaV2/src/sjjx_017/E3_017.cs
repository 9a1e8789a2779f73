/*
 * Moves an E-shaped arrow image around the play area and gives it a random color and direction
 * each time it arrives. Update walks it toward a random target within ±800 by ±450 local units at
 * 150 units per second, keeps a background transform on top of it, and re-rolls on arrival.
 * GameRoot_017 reads arrow to judge input. Hits increment Three, which shrinks the image every
 * third step, and misses reset Three to 1, which enlarges it. Raising Level past 15 ends the game.
 */
using UnityEngine;
using UnityEngine.UI;

namespace sjjx_017
{
    public class E3_017 : MonoBehaviour
    {
        public Transform bgTrans;
        public Vector3 defultPos;
        private float x;
        private float y;
        private Image imgE;
        public int Level
        {
            get { return level; }
            set
            {
                // Values up to 15 are stored and set surenum to 5 plus the level. Any higher value
                // resets level to 1 and ends the game through the parent GameRoot_017.
                if(value <= 15)
                {
                    level = value;
                    surenum = 5 + level;
                }
                else
                {
                    level = 1;
                    transform.parent.GetComponent<GameRoot_017>().GameOver();
                }
            }
        }
        public int Three { get
            {
                return three;
            }
            set
            {
                // Setting 1 enlarges by 1.2. The %3 test reads the stored value before it is
                // replaced, so hits from 1 give 2, 3, 4 and only the step from 3 to 4 shrinks by
                // 0.8.
                if(value == 1)
                {
                    FontSize(1.2f);
                }
                if(three%3 == 0)
                {
                    FontSize(0.8f);
                }
                // The clamp runs after resizing, is judged on x only, and keeps the scale between
                // 0.01 and 3.
                if (imgE.transform.localScale.x <= 0.01f)
                {
                    imgE.transform.localScale = new Vector2(0.01f,0.01f);
                }else if(imgE.transform.localScale.x > 3f)
                {
                    imgE.transform.localScale = new Vector2(3,3);
                }
                three = value;
            }
        }
        public Arrow arrow = Arrow.Up;
        public bool isMoveOK = true;
        private float moveSpeed = 150;
        private int level = 1;
        private int three = 1;
        public int surenum = 5;
        public void Init()
        {
            // Must run before Three or RDColor, since both use imgE. GameRoot_017 calls it from
            // Start.
            defultPos = transform.localPosition;
            imgE = transform.GetComponent<Image>();
            RDColor();
        }
        private void Update()
        {
            MoveE3();
            // Keeps the background piece on the E in world space.
            bgTrans.position = transform.position;
        }

        public void MoveE3()
        {
            if(isMoveOK)
            {
                // A new target is picked once per trip; isMoveOK then stays false until the E
                // arrives.
                x = Random.Range(-800f, 800f);
                y = Random.Range(-450f, 450f);
                isMoveOK = false;
            }
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3(x, y, transform.localPosition.z), moveSpeed * Time.deltaTime);
            // Exact comparison works because MoveTowards returns the target itself once it is
            // within one step.
            if (transform.localPosition.x == x && transform.localPosition.y == y)
            {
                isMoveOK = true;
                RDColor();
            }
        }
        public void RDColor()
        {
            // Two of the six cases give black, so black comes up about a third of the time.
            int colorNum = Random.Range(0, 6);
            switch(colorNum)
            {
                case 0:
                    imgE.color = Color.black;
                    break;
                case 1:
                    imgE.color = Color.black;
                    break;
                case 2:
                    imgE.color = Color.green;
                    break;
                case 3:
                    imgE.color = Color.blue;
                    break;
                case 4:
                    imgE.color = Color.red;
                    break;
                case 5:
                    imgE.color = Color.yellow;
                    break;
                default:
                    imgE.color = Color.black;
                    break;
            }
            // Range(1, 5) yields 1 to 4, which is cast to Arrow and turned into that direction's
            // angle below.
            int num = Random.Range(1, 5);
            // These read quaternion components. The angles are zeroed first, so the Rotate below
            // sets an absolute facing instead of adding to the last one.
            float x = transform.localRotation.x;
            float y = transform.localRotation.y;
            transform.localEulerAngles = Vector3.zero;
            arrow = (Arrow)num;

            switch ((Arrow)num)
            {
                case Arrow.None: print("没有这个方法"); break;
                case Arrow.Up:
                    transform.Rotate(new Vector3(x, y, Constans_017.ArrowUp));
                    break;
                case Arrow.Down:
                    transform.Rotate(new Vector3(x, y, Constans_017.ArrowDown));
                    break;
                case Arrow.Left:
                    transform.Rotate(new Vector3(x, y, Constans_017.ArrowLeft));
                    break;
                case Arrow.Right:
                    transform.Rotate(new Vector3(x, y, Constans_017.ArrowRight));
                    break;
            }
        }
        public void FontSize(float f)
        {
            // Multiplies the current scale, so calls compound: 1.2 then 0.8 leaves 0.96. The
            // background copies the new scale.
            imgE.transform.localScale = new Vector2(imgE.transform.localScale.x * f, imgE.transform.localScale.y * f);
            bgTrans.localScale = imgE.transform.localScale;
        }
    }
}
