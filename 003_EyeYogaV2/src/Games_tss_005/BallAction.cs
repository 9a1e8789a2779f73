/*
 * Drives one floating ball: it picks a random sprite, moves it in one of several impulse patterns
 * set by status, and shrinks and lifts it over time. Awake caches the SpriteRenderer and Stero2D
 * components first, because OnEnable runs before Start on the first enable and already writes
 * render.sprite. OnEnable then starts the one coroutine that matches status. Start runs the
 * DOTween scale and Y-move tweens. Update calls the Stero2D refresh every frame.
 */
using DG.Tweening;
using JALLERO.Stero;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Games_tss_005
{
    public class BallAction : MonoBehaviour
    {

        public Sprite[] colorBall;
        private Stero2D _stero2D;
        public MoveType status;
        SpriteRenderer render;

        /// <summary>
        /// Runs before OnEnable, so render is already assigned when OnEnable sets the sprite.
        /// </summary>
        void Awake()
        {
            render = GetComponent<SpriteRenderer>();
            _stero2D = GetComponent<Stero2D>();
        }


        /// <summary>
        /// On the same 14-second timeline the ball shrinks to zero scale and moves to world y = 10.
        /// A duration of 0 makes the local Z = 50 move apply at once.
        /// </summary>
        void Start()
        {


            gameObject.transform.DOScale(new Vector3(0, 0, 0), 14);
            gameObject.transform.DOLocalMoveZ(50, 0, false);
            gameObject.transform.DOMoveY(10, 14);
        }
        /// <summary>
        /// Runs on every enable, so a pooled or re-enabled ball gets a new sprite and a new
        /// movement coroutine each time.
        /// </summary>
        void OnEnable()
        {
            // The integer Random.Range excludes its upper bound, so the index lies in 0..Length-1;
            // colorBall must hold at least one sprite or the next line indexes out of range.
            int s = UnityEngine.Random.Range(0, colorBall.Length);
            render.sprite = colorBall[s];
            switch (status)
            {
                case MoveType.StopMove:
                    StartCoroutine(StopMove());
                    break;
                case MoveType.MoveUp:
                    StartCoroutine(MoveUp());
                    break;
                case MoveType.MoveDown:
                    StartCoroutine(MoveDown());
                    break;
                case MoveType.MoveLeft:
                    StartCoroutine(MoveLeft());
                    break;
                case MoveType.MoveRight:
                    StartCoroutine(MoveRight());
                    break;
                case MoveType.MoveUpAndDown:
                    StartCoroutine(MoveUpAndDown());
                    break;
                case MoveType.MoveLeftAndRight:
                    StartCoroutine(MoveLeftAndRight());
                    break;
                default:
                    break;
            }
        }

        private void Update()
        {
            _stero2D.UpdateSprite();
        }

        /// <summary>
        /// Only waits three seconds; it applies no force.
        /// </summary>
        public IEnumerator StopMove()
        {
            yield return new WaitForSeconds(3f);
        }
        public IEnumerator MoveUp()
        {
            yield return new WaitForSeconds(0f);
            Rigidbody2D tt = transform.GetComponent<Rigidbody2D>();
            float speed = UnityEngine.Random.Range(0.1f, 0.8f);
            // x lies in [-1, 1] and y in [0, 1], so the push is upward or sideways; the Vector2
            // cast drops the z of 50.
            Vector3 dir = new Vector3(UnityEngine.Random.RandomRange(-1f, 1f), UnityEngine.Random.RandomRange(0f, 1f), 50);
            // Zero gravity keeps the single impulse from being pulled back down, so the ball keeps
            // drifting.
            tt.gravityScale = 0;
            tt.AddForce((Vector2)dir * 1, ForceMode2D.Impulse);
        }
        public IEnumerator MoveDown()
        {
            yield return new WaitForSeconds(0f);
            Rigidbody2D tt = transform.GetComponent<Rigidbody2D>();
            float speed = UnityEngine.Random.Range(0.5f, 1.5f);
            // The impulse magnitude is speed × 1.8, from 0.9 to 2.7; this method leaves the body's
            // gravity scale as the prefab set it.
            tt.AddForce(Vector2.down * speed * 1.8f, ForceMode2D.Impulse);
        }
        public IEnumerator MoveRight()
        {
            yield return new WaitForSeconds(0f);
            Rigidbody2D tt = transform.GetComponent<Rigidbody2D>();
            float speed = UnityEngine.Random.Range(0.5f, 1.5f);
            tt.AddForce(Vector2.right * speed * 1.8f, ForceMode2D.Impulse);
        }
        public IEnumerator MoveLeft()
        {
            yield return new WaitForSeconds(0f);
            Rigidbody2D tt = transform.GetComponent<Rigidbody2D>();
            float speed = UnityEngine.Random.Range(0.5f, 1.5f);
            tt.AddForce(Vector2.left * speed * 1.8f, ForceMode2D.Impulse);
        }

        /// <summary>
        /// Runs in a 3-second cycle: wait 1.5 s, push up, wait 1.5 s, push down, then start a fresh
        /// copy of itself. Unity stops it when the object is disabled or destroyed.
        /// </summary>
        public IEnumerator MoveUpAndDown()
        {
            yield return new WaitForSeconds(1.5f);
            Rigidbody2D tt = transform.GetComponent<Rigidbody2D>();
            float speed = UnityEngine.Random.Range(0.5f, 1.5f);
            tt.AddForce(Vector2.up * speed * 1.2f, ForceMode2D.Impulse);
            yield return new WaitForSeconds(1.5f);
            // The down push is larger than the up push. With speed = 1 it is 1.5 against 1.2, so
            // each cycle leaves a net 0.3 downward impulse.
            tt.AddForce(Vector2.down * speed * 1.5f, ForceMode2D.Impulse);
            StartCoroutine(MoveUpAndDown());
        }
        public IEnumerator MoveLeftAndRight()
        {
            yield return new WaitForSeconds(1.5f);
            Rigidbody2D tt = transform.GetComponent<Rigidbody2D>();
            float speed = UnityEngine.Random.Range(0.5f, 1.5f);
            tt.AddForce(Vector2.left * speed * 1.3f, ForceMode2D.Impulse);
            yield return new WaitForSeconds(1.5f);
            // Right is 1.8 × speed against 1.3 × speed to the left, so each cycle nets 0.5 × speed
            // to the right, e.g. 0.5 when speed = 1.
            tt.AddForce(Vector2.right * speed * 1.8f, ForceMode2D.Impulse);
            StartCoroutine(MoveLeftAndRight());
        }

        /// <summary>
        /// Picked through the public status field on each ball; OnEnable maps every value except
        /// StopMove to a force coroutine.
        /// </summary>
        public enum MoveType
        {
            StopMove,
            MoveUp,
            MoveDown,
            MoveLeft,
            MoveRight,
            MoveUpAndDown,
            MoveLeftAndRight
        }
    }
}
