/*
 * Sits on each number object. A click counts as correct only when this id equals
 * GameController.mouseIndex. The number is then marked done: its scale goes back to 1 and its
 * label turns black, with shadow and outline switched off.
 */
using UnityEngine;
using UnityEngine.UI;

namespace sjcj_003
{
    public class NumInfo : MonoBehaviour
    {
        public int id;//存放每一个物体的ID
        private float speed = 0.015f;
        private bool isTrans;
        private void Start()
        {

            // The label is expected to be the first child; GetChild throws if there is none.
            Text text = transform.GetChild(0).GetComponent<Text>();//修改字体的大小
            if (text != null)
            {
                text.fontSize = 22;
            }
        }
        private void OnMouseDown()
        {
            // Clicking a number that is already done also fails here, because its id is now below
            // mouseIndex.
            if (GameController.instance.mouseIndex == id)
            {
                GameController.instance.ClickCorrect(true);
                transform.localScale = new Vector3(1, 1, 1);
                Text t = transform.GetChild(0).GetComponent<Text>();
                if (t.GetComponent<UnityEngine.UI.Shadow>() != null)
                {
                    t.GetComponent<UnityEngine.UI.Shadow>().enabled = false;
                }
                if (t.GetComponent<Outline>() != null)
                {
                    t.GetComponent<Outline>().enabled = false;
                }
                t.color = Color.black;
            }
            else
            {
                GameController.instance.ClickCorrect(false);
            }
        }
    }
}
