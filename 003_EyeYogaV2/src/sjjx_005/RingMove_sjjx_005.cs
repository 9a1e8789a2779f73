/*
 * Moves a spawned ring from its spawn point to the chosen stick, which it reads from the
 * controller's stick field. Sticks_sjjx_005 sets that field before CorrectEvent spawns the ring.
 * Update lerps the ring toward a point just above the stick and snaps it onto the stick's second
 * child when close. The ring is destroyed about two seconds after it starts moving.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace sjjx_005
{
    public class RingMove_sjjx_005 : MonoBehaviour
    {
        //是否被拖动
        bool isMove = true;
        //速度
        float speed = 5.0f;
        private NewGameController_sjjx_005 gc;
        private Transform armPos;

        //获取控制器身上的脚本
        void Start()
        {
            gc = GameObject.Find("controller").GetComponent<NewGameController_sjjx_005>();

        }
        void Update()
        {
            if (isMove)
            {
                // Read each frame so the target tracks the stick's current transform. Lerp with
                // deltaTime × 5 closes part of the remaining gap each frame, so the approach slows
                // as it nears.
                armPos = gc.stick.transform;

                //移动
                transform.position = Vector3.Lerp(transform.position, new Vector3(armPos.position.x, armPos.position.y + 0.1f, armPos.position.z), Time.deltaTime * speed);

                //到达指定目标
                if (Vector3.Distance(transform.position, new Vector3(armPos.position.x, armPos.position.y + 0.1f, armPos.position.z)) <= 0.02f)
                {
                    // Once the ring is within 0.02 units, movement stops, it is drawn at sorting
                    // order 1, and it snaps to child index 1 of the stick.
                    isMove = false;

                    transform.GetComponent<SpriteRenderer>().sortingOrder = 1;

                    //把自身的坐标直接等于棍子下面红色方块的坐标，这能确保方向不会乱
                    transform.position = gc.stick.transform.GetChild(1).position;

                }
                //协程 2秒后销毁自身
                StartCoroutine(DestoryGameObject());
            }

        }

        /// <summary>
        /// 销毁物体
        /// </summary>
        /// <returns></returns>
        IEnumerator DestoryGameObject()
        {
            // A new copy starts on every moving frame; the first to finish destroys the ring,
            // about 2 s after movement began.
            yield return new WaitForSeconds(2);

            Destroy(gameObject);

        }
    }
}
