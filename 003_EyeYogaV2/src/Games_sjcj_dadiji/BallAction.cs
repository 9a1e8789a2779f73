/*
 * Gives a pooled ball a random sprite each time it is enabled, and makes it drift by setting its
 * Rigidbody2D gravity scale to a new small random value every 2 to 4 seconds. MoveDown, when
 * started, instead waits first and then sets a fixed negative gravity scale on each pass.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Games_sjcj_dadiji
{
    public class BallAction : MonoBehaviour
    {
        public Sprite[] colorBall;    
        // Start is called before the first frame update
        void Start()
        {
            StartCoroutine(MoveUp());
        }

        // Update is called once per frame
        void Update()
        {

        }
       
        /// <summary>
        /// 当Pool中的对象启动的时候，调用该事件
        /// </summary>
        void OnEnable()
        {
            // The integer Random.Range excludes its upper bound, so the index stays inside
            // colorBall; colorBall must hold at least one sprite.
            int ranNum = Random.Range(0, colorBall.Length);
            this.transform.GetComponent<SpriteRenderer>().sprite = colorBall[ranNum];
        }

        /// <summary>
        /// 上浮
        /// </summary>
        /// <returns></returns>
        public IEnumerator MoveUp()
        {
            // A negative scale makes the body rise slowly and a positive one makes it sink, so the
            // ball wanders up and down.
            this.gameObject.GetComponent<Rigidbody2D>().gravityScale = Random.Range(-0.05f, 0.05f);
            yield return new WaitForSeconds(Random.Range(2f, 4f));
            // Each pass starts a fresh coroutine instead of looping, and the chain stops when the
            // object is disabled or destroyed.
            StartCoroutine(MoveUp());
        }

        /// <summary>
        /// 下沉
        /// </summary>
        /// <returns></returns>
        public IEnumerator MoveDown()
        {
            yield return new WaitForSeconds(Random.Range(2f, 4f));
            this.gameObject.GetComponent<Rigidbody2D>().gravityScale = -0.1f;
            StartCoroutine(MoveDown());
        }
    }
}
