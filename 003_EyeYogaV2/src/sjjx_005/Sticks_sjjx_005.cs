/*
 * Handles a click on one number stick: its label (child 0) is compared with the controller's
 * result, and CorrectEvent or WrongEvent is reported to the level controller. Child 1 is the
 * stick's arm point.
 */
using UnityEngine;

namespace sjjx_005
{
    public class Sticks_sjjx_005 : MonoBehaviour
    {
        private NewGameController_sjjx_005 controller;
        private int numId;
        private TextMesh numText;
        //捏棍子的红色那头
        public Transform armPoint;

        void Start()
        {
            controller = GameObject.Find("controller").GetComponent<NewGameController_sjjx_005>();

            //获取的数字
            numId = int.Parse(transform.GetChild(0).GetComponent<TextMesh>().text);
            // Each stick prefab must have the label as child 0 and the arm point as child 1.
            armPoint = transform.GetChild(1).transform;
        }

        /// <summary>
        /// OnMouseDown needs a collider on the stick; clicks are ignored during feedback and after
        /// the game ends.
        /// </summary>
        private void OnMouseDown()
        {
            //判断一下  如果此时游戏时对的 ，或者游戏已经胜利结束
            if (NewLevelController_sjjx_005.instance.isCorrect)
            {
                return;
            }
            if (NewLevelController_sjjx_005.instance.isOver)
            {
                return;
            }

            //把点击的棍子  发送给管理器 方便 管理器控制胳膊手
            controller.armPoint = gameObject.transform;


            // The label is parsed again on each click, so the label text must be a plain integer.
            if (int.Parse(transform.GetChild(0).GetComponent<TextMesh>().text) == controller.result)
            {
                //拿起的棍子是正确的 那么把当前棍子保存到管理器
                controller.stick = gameObject;
                //正确
                NewLevelController_sjjx_005.instance.CorrectEvent();
            }
            else
            {
                //回滚
                NewLevelController_sjjx_005.instance.WrongEvent();
            }

        }
    }
}
