/*
 * Controls a three-minute aim-and-burst game. Awake sets up the shared UI, camera and sound
 * through BVController, and Start waits two seconds before starting the countdown timer and the
 * Bazi_objs display cycle. Each frame Update moves the aim marker MiaoZhunQi by joystick, eye
 * tracker or mouse, in that order of priority, and fires a 2D point raycast at it. A hit on an
 * object whose name contains "ObjMove" spawns an explosion, destroys the target and adds 5 points;
 * a miss calls AlphaManager.Down. Despite its name, isGameOver is true while play is allowed and
 * turns false at time-out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using EyeYogaV2.Engine;
using JALLERO.Stero;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Games_tss_005
{
    public class MainAction : MonoBehaviour
    {
        int score = 0;
        public GameObject exploder_prefab;
        public Canvas canvas;
        public Canvas canvasUI;
        public GameObject MiaoZhunQi;
        private AudioSource as_Good;
        public AudioClip ac_Sound;
        public AudioClip ac_Bad;
        public static MainAction Instance;
        float speed_MiaoZhunQi;
        public GameObject[] Bazi_objs;
        /// <summary>
        /// true means input may still burst targets; Timer sets it false when time runs out, and
        /// all three hit methods check it.
        /// </summary>
        public bool isGameOver = true;
        /// <summary>
        /// Seconds left; Timer lowers it once a second, so 180 gives a three-minute round.
        /// </summary>
        int time_number = 180;
        RaycastHit2D hit;

        /// <summary>
        /// InitSound runs here so that as_Good exists before any hit can call PlaySound.
        /// </summary>
        void Awake()
        {
            SteroController.gameType = 1;
            BVController.StartTime();
            BVController.ChangeTreatToCurrent();
            BVController.CurrentCamera.GetComponent<AudioSource>().volume = Edata.VolBGM();
            BVController.UI.CloseTTSParamRect();

            InitSound();

            // Exposes the single live controller through a static field; the latest Awake
            // overwrites it.
            MainAction.Instance = this;
            BVController.UI.SetAllEnables(true);
            BVController.UI.SetScoreText(score.ToString());
            BVController.UI.EnableGuanKaText = false;
            BVController.UI.EnableArrowPad = false;
            BVController.UI.EnableFusionPad = false;

            BVController.InitUI();
            canvas.worldCamera = BVController.CurrentCamera;
            canvas.planeDistance = 100;

            SteroColor.Change(2, SteroController.modelType);
            AlphaManager.Init();
        }

        /// <summary>
        /// Clears LastGameScore so a fresh round does not report the previous game's score.
        /// </summary>
        void Start()
        {
            speed_MiaoZhunQi = 4f;
            this.isGameOver = true;
            StartGame();
            AlphaManager.StartDownTime();
            TreatManager.LastGameScore = 0;

            MiaoZhunQi.GetComponent<Stero2D>().steroSide = SteroSide.Left;
        }

        void Update()
        {


            // The joystick branch is skipped while the UI's own joystick mode is active, so the
            // aim stays still rather than falling through to the eye tracker or mouse.
            if (JoystickWatcher.IsUseJoySticks)
            {
                if (!BVController.UI.IsActiveJoyStick)
                {
                    {
                        FollowByJoyStick();
                        HitByJoySticks();
                    }
                }

            }
            else if (BVEyeTracer.IsUseEyeTracering)
            {//眼动仪

                BVEyeTracer.IsShowRing = false;

                FollowByEyeTracer();
                HitByEyeTracer();
            }
            else
            {
                //否则使用鼠标进行游戏
                FollowByMouse();
                HitByMouse();
            }

            BVController.SetOffsetString0();
        }

        /// <summary>
        /// 通过鼠标点击进行攻击
        /// </summary>
        void HitByMouse()
        {
            // Fires only on a click. A zero direction makes the raycast test only colliders that
            // contain the clicked world point.
            if (Input.GetMouseButtonDown(0) && isGameOver)
            {
                //自己射线，从当前的相机镜头射出去，穿过鼠标点下的点接触到碰撞，射出一条射线
                hit = Physics2D.Raycast((Vector2)BVController.CurrentCamera.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                HitBy();
            }
        }
        void HitByJoySticks()
        {
            if (!isGameOver)
            {
                return;
            }
            // Joystick 1 button 0 fires from the marker's current position rather than from the
            // mouse.
            if (Input.GetKeyDown(KeyCode.Joystick1Button0))
            {
                //发射射线
                hit = Physics2D.Raycast(MiaoZhunQi.transform.position, Vector2.zero);
                //产生爆炸动画
                HitBy();
            }
        }

        /// <summary>
        /// Fires every frame with no button, so gazing at a target bursts it, and gazing elsewhere
        /// calls AlphaManager.Down every frame. It stops firing after time-out, when isGameOver
        /// is false.
        /// </summary>
        void HitByEyeTracer()
        {
            if (!isGameOver)
            {
                return;
            }
            //发射射线
            hit = Physics2D.Raycast(MiaoZhunQi.transform.position, Vector2.zero);
            //产生爆炸动画
            HitBy();

        }


        /// <summary>
        /// A RaycastHit2D converts to true only when a collider was hit. Any miss, including empty
        /// space, goes to the else branch and calls AlphaManager.Down.
        /// </summary>
        void HitBy()
        {
            //射线的碰撞体有这个名字，就执行
            if (hit && hit.collider.gameObject.name.Contains("ObjMove"))
            {
                //在被击中碰撞体的位置
                GameObject exploder = Instantiate(exploder_prefab);
                // The explosion is parented like the target, so it moves with that hierarchy; it
                // is placed half a unit above the target.
                exploder.transform.parent = hit.collider.gameObject.transform.parent;

                //爆炸动画X Y， 爆炸体地心设定在被击中碰撞体的中心位置
                exploder.transform.position = hit.collider.gameObject.transform.position + new Vector3(0, 0.5f, 0);
                //爆炸动画audiosource
                exploder.GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_Sound", "0"));
                // float.Parse throws if the stored Sound_Sound setting is not a number.
                exploder.GetComponent<Stero2D>().steroSide = SteroSide.Right;

                //动画爆炸效果的持续时间
                Destroy(exploder, 1);

                //删除碰撞体
                Destroy(hit.collider.gameObject);
                //给积分

                AddScore();

            }
            else //击中非目标体
            {
                // With the eye tracker this runs every frame the gaze rests off a target, not once
                // per attempt.
                AlphaManager.Down();

            }
        }

        private void FollowByMouse()
        {
            var point = BVController.CurrentCamera.ScreenToWorldPoint(Input.mousePosition);
            MiaoZhunQi.transform.position = new Vector3(point.x, point.y, 0);
        }
        /// <summary>
        /// The stick moves the marker at speed_MiaoZhunQi units per second. With XValue = 1, speed
        /// 4 and a 0.02 s frame, x moves 0.08 units.
        /// </summary>
        private void FollowByJoyStick()
        {
            Vector2 vecCamConfMinMaxValue = Vector2.one;
            Vector3 tarPosition = MiaoZhunQi.transform.position;
            float x = 0;
            float y = 0;

            if (JoystickWatcher.IsHandingX)
            {
                // IsHandingX and IsHandingY move by the X/Y axes; the Y axis is negated so that
                // pushing up moves the marker up.
                x = JoystickWatcher.XValue * speed_MiaoZhunQi * Time.deltaTime;
            }
            if (JoystickWatcher.IsHandingY)
            {
                y = -JoystickWatcher.YValue * speed_MiaoZhunQi * Time.deltaTime;
            }

            // A non-zero H or V value replaces the X/Y result, and V is used without negation.
            if (JoystickWatcher.HValue != 0)
            {
                x = JoystickWatcher.HValue * speed_MiaoZhunQi * Time.deltaTime;
            }
            if (JoystickWatcher.VValue != 0)
            {
                y = JoystickWatcher.VValue * speed_MiaoZhunQi * Time.deltaTime;
            }
            // Z is forced to 0 to keep the marker on the same plane as the targets the raycast
            // checks.
            MiaoZhunQi.transform.position = new Vector3(tarPosition.x + x, tarPosition.y + y, 0);
        }

        void FollowByEyeTracer()
        {
            // The tracer coordinates are treated as screen pixels and converted with the current
            // camera, just as the mouse position is.
            var point = BVController.CurrentCamera.ScreenToWorldPoint(new Vector3(BVEyeTracer.tracerX, BVEyeTracer.tracerY, 0));
            MiaoZhunQi.transform.position = new Vector3(point.x, point.y, 0);
        }


        #region
        /// <summary>
        /// The AudioSource is added at runtime, with its volume read once from the Sound_Sound
        /// setting.
        /// </summary>
        void InitSound()
        {
            as_Good = this.gameObject.AddComponent<AudioSource>();
            as_Good.volume = float.Parse(Edata.GetData("Sound_Sound", "0"));
            as_Good.clip = ac_Sound;
        }

        /// <summary>
        /// A good hit also calls AlphaManager.Up. Stop before Play restarts the clip even when the
        /// previous one is still playing.
        /// </summary>
        void PlaySound(bool isGood)
        {
            if (isGood)
            {
                as_Good.clip = ac_Sound;
                AlphaManager.Up();
            }
            else
            {
                as_Good.clip = ac_Bad;
            }
            // Needed because the clip may have just changed; Play alone would leave the earlier
            // sound running.
            as_Good.Stop();
            as_Good.Play();
        }
        #endregion

        #region 开始游戏与计时器
        public void StartGame()
        {
            StartCoroutine(startGameNow());
        }

        /// <summary>
        /// The two-second wait delays both the countdown and the Bazi_objs cycle after the scene
        /// opens.
        /// </summary>
        public IEnumerator startGameNow()
        {
            yield return new WaitForSeconds(2f);
            StartCoroutine(Timer());
            StartCoroutine(CreatorBazi());
        }
        #endregion

        #region 积分加载
        public void AddScore()
        {
            // Each burst adds a fixed 5 points, so 36 hits give 180.
            score += 5;
            PlaySound(true);
            TreatManager.LastGameScore = score;
            BVController.UI.SetScoreText(score.ToString());//设置积分
        }
        #endregion

        /// <summary>
        /// Ticks once a second by starting a new copy of itself. The first text update shows 179,
        /// one second after the timer begins.
        /// </summary>
        public IEnumerator Timer()
        {
            yield return new WaitForSeconds(1f);
            time_number--;
            if (time_number <= 0)
            {
                print("game over");
                //UI
                BVController.UI.OpenGameoverPanel("游戏结束");
                // Turning this off stops every hit method from firing, and the cursor is shown
                // again for the game-over panel.
                isGameOver = false;
                //鼠标可视化
                Cursor.visible = true;

            }
            else
            {
                BVController.UI.SetTimeText(time_number.ToString());
                StartCoroutine(Timer());
            }
        }

        /// <summary>
        /// Shows one random entry of Bazi_objs for one second, hides it, waits 0 to 1.5 s, then
        /// repeats. An empty array makes the index lookup throw.
        /// </summary>
        public IEnumerator CreatorBazi()
        {
            int k = UnityEngine.Random.Range(0, Bazi_objs.Length);
            Bazi_objs[k].SetActive(true);
            yield return new WaitForSeconds(1f);
            Bazi_objs[k].SetActive(false);
            // The float Random.Range includes both ends, so the gap may be 0 and the next object
            // can appear at once.
            yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 1.5f));
            StartCoroutine(CreatorBazi());
        }
    }
}
