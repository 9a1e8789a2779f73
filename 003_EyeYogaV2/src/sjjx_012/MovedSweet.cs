/*
 * Moves a GameSweet to new grid coordinates, easing its position over a given time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace sjjx_012
{
    public class MovedSweet : MonoBehaviour
    {
        private GameSweet sweet;
        private IEnumerator moveCoroutine;
        private void Awake()
        {
            sweet = GetComponent<GameSweet>();
        }

        //移动
        public void Move(int newX, int newY, float time)
        {
            //控制协程
            if (moveCoroutine != null)
            {
                // Stopping the previous move keeps two coroutines from driving the position at
                // once.
                StopCoroutine(moveCoroutine);
            }
            //写移动代码
            moveCoroutine = MoveCoroutine(newX, newY, time);
            StartCoroutine(moveCoroutine);
        }

        //渐变移动
        private IEnumerator MoveCoroutine(int newX, int newY, float time)
        { 
            // The grid coordinates change at once, before the visible move has finished.
            sweet.X = newX;
            sweet.Y = newY;
            
            Vector3 startPos = transform.position;
            Vector3 endPos = sweet.gameManager.CorrectPositon(newX, newY);
            for(float t = 0; t < time; t += Time.deltaTime)
            {
                // Example: with time 0.5, at t = 0.25 the sweet is halfway there. A time of 0
                // skips the loop and snaps the sweet to endPos.
                sweet.transform.position = Vector3.Lerp(startPos, endPos, t / time);
                yield return 0;
            }
            sweet.transform.position = endPos;
        }
    }
}
