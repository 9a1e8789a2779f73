/*
 * Answer button for the sjjx_004 arithmetic game. The number in its Text is the candidate answer.
 * Clicking compares it with GameController.result through NumManager, then asks the controller for
 * a new question and shows right or wrong feedback. GameController.isTime works as a 1.5-second
 * click lock shared by all answer buttons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace sjjx_004
{
    public class Decides : MonoBehaviour
    {
        GameController gc;
        public Text t;
        public int id;
        // Start is called before the first frame update
        void Start()
        {
            gc = GameObject.Find("GameController").GetComponent<GameController>();
        }

        // Update is called once per frame
        void Update()
        {
            // Keeps id in step with the label each frame; the text must parse as an int.
            id = int.Parse(t.text);
        }

        public void OnMouseDown()
        {
            if (GameController.instance.isTime)
            {
                return;
            }

            RestartNums();
            ClickAnwser();
            GameController.instance.isTime = true;
            StartCoroutine(RestartNums());
        }
        public void ClickAnwser()
        {
            // While isStart is set, answering is blocked; ZhengqueCuowu sets it on the object
            // named tuichu.
            if (gc.isStart)
            {
                return;
            }
            id = int.Parse(t.text);
            if (NumManager.Instance.Decide(gc.result, id))
            {
                // Both branches generate the next question before showing feedback.
                gc.ChongZhi();
                gc.Reply();
            }
            else
            {
                gc.ChongZhi();
                gc.UnReply();
            }
        }
        IEnumerator RestartNums()
        {
            yield return new WaitForSeconds(1.5f);
            GameController.instance.isTime = false;
        }
    }
}
