/*
 * Moves an image to random local positions inside a box. On each arrival it gives the image a
 * random color and one of four directions. Init must run before the first arrival, because RDColor
 * and FontSize use the Image that Init caches. Level sets surenum and ends the game through
 * GameRoot_017 on the parent once the level passes 15. Three scales the image and keeps it between
 * 0.1 and 1.
 */
using UnityEngine;
using UnityEngine.UI;
using GameRoot_015 = sjjx_017.GameRoot_017;

namespace sjjx_015
{
    public class E3_015 : MonoBehaviour
    {
        public int Level
        {
            get { return this.level; }
            set
            {
                // Example: level 4 gives surenum 9. Above 15 the level resets to 1 without
                // changing surenum, and the parent must carry a GameRoot_017 component or the
                // GameOver call throws.
                if (value <= 15)
                {
                    this.level = value;
                    surenum =5+ level;
                }
                else
                {
                    this.level = 1;
                    this.transform.parent.GetComponent<GameRoot_015>().GameOver();
                }
            }
        }

        public int Three
        {
            get { return this.three; }
            set
            {
                if (value == 1)
                {
                    FontSize(1.2f);
                }

                // This tests the stored value before the new one is written. Setting 4 when three
                // is 3 shrinks the image by 0.8; setting 1 when three is 3 applies 1.2 and then
                // 0.8, giving 0.96.
                if (this.three % 3 == 0)
                {
                    FontSize(0.8f);
                }

                // The clamp checks only x and runs after the scaling, so a scale pushed past a
                // bound is pulled back within the same call.
                if (this.imgE.transform.localScale.x <= 0.1f)
                {
                    this.imgE.transform.localScale = new Vector2(0.1f, 0.1f);
                }else
                if(this.imgE.transform.localScale.x > 1f)
                {
                    this.imgE.transform.localScale = new Vector2(1f, 1f);
                }

                this.three = value;
             

            }
        }

        public Arrow arrow = Arrow.Up;

        public Vector3 defultPos;
        public bool isMoveOK = true;
        /// <summary>
        /// Units per second in the parent's local space.
        /// </summary>
        private float moveSpeed = 300f;
        private float x;
        private float y;
        private int level = 1;

        private Image imgE;
        private int three = 1;
        public int surenum = 5;


        public void Init()
        {
            this.defultPos = this.transform.localPosition;
            this.imgE = this.transform.GetComponent<Image>();
        }
        private void Update()
        {
            MoveE3();
        }

        public void MoveE3()
        {
            if (isMoveOK == true)
            {
                this.x = Random.Range(-Constans_015.WidePos, Constans_015.WidePos);
                this.y = Random.Range(-Constans_015.HightPos, Constans_015.HightPos);
                isMoveOK = false;

            }
            // MoveTowards returns the target exactly once it is within one step, which lets the
            // equality test below succeed.
            this.transform.localPosition = Vector3.MoveTowards(this.transform.localPosition, new Vector3(x, y, this.transform.localPosition.z), moveSpeed * Time.deltaTime);

            if (this.transform.localPosition.x == x && this.transform.localPosition.y == y)
            {
                isMoveOK = true;
                RDColor();
            }


        }

        public void RDColor()
        {
            // Random.Range with ints excludes the upper bound, so the result is 0 to 5 and black
            // covers two of the six values.
            int rdm = Random.Range(0,6);

            switch (rdm)
            {

                case 0:
                    this.imgE.color = Color.black;
                    break;
                case 1:
                    this.imgE.color = Color.black;
                    break;
                case 2:
                    this.imgE.color = Color.green;
                    break;
                case 3:
                    this.imgE.color = Color.blue;
                    break;
                case 4:
                    this.imgE.color = Color.red;
                    break;
                case 5:
                    this.imgE.color = Color.yellow;
                    break;
                default:
                    this.imgE.color = Color.black;
                    break;

            }

            // Gives 1 to 4, which are cast to Arrow without a range check.
            int rdmArrow = Random.Range(1, 5);


            float x = this.transform.localRotation.x;
            float y = this.transform.localRotation.y;
            // Rotation is cleared first, so the z angle below is absolute rather than added to the
            // previous turn.
            this.transform.localEulerAngles = Vector3.zero;
            arrow = (Arrow)rdmArrow;
            switch (arrow)
            {
                case Arrow.None:
                    print("没有这个方法");
                    break;
                case Arrow.Up:
                    transform.Rotate(new Vector3(x, y, Constans_015.ArrowUp));
                    break;
                case Arrow.Down:
                    transform.Rotate(new Vector3(x, y, Constans_015.ArrowDown));
                    break;
                case Arrow.Left:
                    transform.Rotate(new Vector3(x, y, Constans_015.ArrowLeft));
                    break;
                case Arrow.Right:
                    transform.Rotate(new Vector3(x, y, Constans_015.ArrowRight));
                    break;
            }


        }

        public void FontSize(float f)
        {
            // Scales x and y by the same factor; the clamp in Three relies on them staying equal.
            imgE.transform.localScale = new Vector2(imgE.transform.localScale.x * f, imgE.transform.localScale.y * f);
        }


    }
}
