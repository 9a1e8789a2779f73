/*
 * Runs a timed shooting round. A crosshair RectTransform follows the mouse, or is steered by
 * joystick axes when JoystickWatcher reports joysticks in use. A click or button 0 casts a 2D ray
 * at that point. A hit on an object whose name contains "BallSprite" spawns a short-lived
 * exploder, destroys the ball and adds two points to both the UI and TreatManager.LastGameScore. A
 * self-restarting one-second Timer coroutine counts time_number down; at zero it opens the
 * game-over panel and clears isGameOver, the flag both hit methods require to be true.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using EyeYogaV2.Engine;

namespace Games_sjcj_dadiji
{
    public class MainAction : MonoBehaviour
    {
        public GameObject exploder_prefab;
        public float time_number = 120;
        private int score;
        public Canvas canvas;
        public RectTransform miaozhunjing_obj;
        /// <summary>
        /// True while hits are accepted; Start sets it and Timer clears it when time runs out, so
        /// both hit methods stop scoring after that.
        /// </summary>
        public bool isGameOver = true;

        public GameObject helpTips;

        /// <summary>
        /// Crosshair speed in canvas units per second for joystick steering; Start sets it to 600.
        /// </summary>
        float speed_MiaoZhunQi = 0f;

        void Awake()
        {
            BVController.SwitchToOld();

            // Awake prepares the shared UI so that Start can write the starting score and time
            // into it.
            BVController.InitUI();
            BVController.UI.SetAllEnables(true);
            BVController.UI.EnableGuanKaText = false;
            BVController.UI.gameObject.SetActive(true);
        }
        void Start()
        {
            // With softWareType 4 the round length comes from the current treatment entry, rounded
            // up to whole seconds (89.3 becomes 90); otherwise the inspector value, 120 by
            // default, is used.
            if (Loading.softWareType == 4)
            {
                //倒计时
                time_number = BLL.treat.list[BLL.treat.curr].time_curr;
                time_number = Mathf.CeilToInt(time_number);
                BVController.StartTime();
            }
            TreatManager.LastGameScore = 0;
            score = 0;
            BVController.UI.SetScoreText("0");
            BVController.UI.SetTimeText(((int)time_number).ToString());
            isGameOver = true;
            // Timer waits a second before its first decrement, so the starting value stays on
            // screen for one full second.
            StartCoroutine(Timer());
            Camera.main.GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_BG", "0"));

            BVController.StartTime();

            speed_MiaoZhunQi = 600f;
        }

        // Update is called once per frame
        void Update()
        {
            // Each frame uses exactly one input path: joystick steering with its button, or mouse
            // following with the left click.
            if (JoystickWatcher.IsUseJoySticks)
            {
                FollowByJoyStick();
                HitByJoyStick();
            }
            else
            {
                FollowMouseMove();
                HitByMouse();
            }
        }

        public void FollowMouseMove()
        {
            Vector2 pos = new Vector2(1.0f, 1.0f);
            // Converts the screen mouse position into the canvas's local space through the canvas
            // camera and places the crosshair there, so it sits under the cursor every frame.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, Input.mousePosition, canvas.worldCamera, out pos);
            miaozhunjing_obj.anchoredPosition = pos;
        }


        private void HitByMouse()
        {
            if (Input.GetMouseButtonDown(0) && isGameOver == true)
            {
                // A 2D raycast with zero direction only returns the collider containing the world
                // point under the cursor, so this acts as a point pick.
                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                if (hit)
                {
                    if (hit.collider.gameObject.name.Contains("BallSprite"))
                    {
                        GameObject exploder = Instantiate(exploder_prefab) as GameObject;
                        // The exploder joins the ball's parent and sits 0.5 units above the ball.
                        // Its volume comes from the saved Sound_Sound setting, and it is destroyed
                        // after one second.
                        exploder.transform.parent = hit.collider.gameObject.transform.parent;
                        exploder.transform.position = hit.collider.gameObject.transform.position + new Vector3(0, 0.5f, 0);
                        exploder.GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_Sound", "0"));
                        Destroy(exploder, 1);
                        Destroy(hit.collider.gameObject);
                        AddScore();
                    }
                }
            }
        }

        public void FollowByJoyStick()
        {
            // While the UI reports its own joystick as active, the crosshair is left where it is.
            if (BVController.UI.IsActiveJoyStick)
                return;

            Vector2 offset = miaozhunjing_obj.anchoredPosition;
            float x_offset = 0.0f;
            float y_offset = 0.0f;

            // Each axis moves the crosshair by value × speed × frame time; for example XValue 0.5
            // at 600 units/s with a 0.02 s frame moves it 6 units right. The Y axis value is
            // negated.
            if (JoystickWatcher.IsHandingX)
            {
                x_offset = JoystickWatcher.XValue * speed_MiaoZhunQi * Time.deltaTime;
            }

            if (JoystickWatcher.IsHandingY)
            {
                y_offset = -JoystickWatcher.YValue * speed_MiaoZhunQi * Time.deltaTime;
            }
            // HValue and VValue are checked after the analog axes, so when nonzero they replace
            // the X and Y offsets; VValue is used without negation.
            if (JoystickWatcher.HValue != 0)
            {
                x_offset = JoystickWatcher.HValue * speed_MiaoZhunQi * Time.deltaTime;
            }

            if (JoystickWatcher.VValue != 0)
            {
                y_offset = JoystickWatcher.VValue * speed_MiaoZhunQi * Time.deltaTime;
            }

            offset.x += x_offset;
            offset.y += y_offset;
            miaozhunjing_obj.anchoredPosition = offset;
        }

        private void HitByJoyStick()
        {
            if (BVController.UI.IsActiveJoyStick)
                return;

            if (Input.GetKeyDown(KeyCode.Joystick1Button0) && isGameOver == true)
            {
                // Picks at the crosshair's world position instead of the mouse, with the same
                // BallSprite test and exploder handling as HitByMouse.
                RaycastHit2D hit = Physics2D.Raycast(this.miaozhunjing_obj.transform.position, Vector2.zero);
                if (hit)
                {
                    if (hit.collider.gameObject.name.Contains("BallSprite"))
                    {
                        GameObject exploder = Instantiate(exploder_prefab) as GameObject;
                        exploder.transform.parent = hit.collider.gameObject.transform.parent;
                        exploder.transform.position = hit.collider.gameObject.transform.position + new Vector3(0, 0.5f, 0);
                        exploder.GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_Sound", "0"));
                        Destroy(exploder, 1);
                        Destroy(hit.collider.gameObject);
                        AddScore();
                    }
                }
            }
        }

        public void AddScore()
        {
            // Each ball is worth two points, and the running total is mirrored into
            // TreatManager.LastGameScore after every hit.
            score += 2;
            BVController.UI.SetScoreText(score.ToString());
            TreatManager.LastGameScore = score;
        }

        /// <summary>
        /// Each run waits one second, then either ends the round or decrements and starts a fresh
        /// copy of itself. From 120 the display reaches 0 after 120 ticks, and the game-over panel
        /// opens one second later.
        /// </summary>
        public System.Collections.IEnumerator Timer()
        {
            yield return new WaitForSeconds(1);
            if (time_number <= 0)
            {
                print("game over");
                BVController.UI.OpenGameoverPanel("游戏结束");
                isGameOver = false;

                yield break;
            }
            else
            {
                time_number--;
                BVController.UI.SetTimeText(((int)time_number).ToString());
                StartCoroutine(Timer());
            }
        }
    }
}
