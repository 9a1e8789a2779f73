/*
 * Drives one picture-separation scene. It sets up the shared UI through BVController and starts
 * the MoveManager in automatic mode. Each frame it pushes the manager's offsets and a zoom factor
 * into a shader material, so the left and right images shift apart. Button handlers pass press and
 * release events to MoveManager or set the grow and shrink flags that Update applies over time. A
 * repeating tip asks the user to click the smiley when one picture becomes two, and that click
 * restarts the movement queue. Instance must be set in Awake before Start runs, because Start
 * calls into SpeedPicController_3dyd_001, which uses it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Dyd_001
{
    public class HuDieController_3dyd_001 : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake so SpeedPicController_3dyd_001 can reach the MoveManager and the click
        /// sound; if several instances awaken, the last one wins.
        /// </summary>
        public static HuDieController_3dyd_001 Instance;

        public MoveManager move;

        public Material hudieShader;
        public AudioClip btnClip;

        public Text OutString02;
        public Toggle toggleStart;
        /// <summary>
        /// tips_time is the number of seconds between repeated tips, and tips_time_curr is the time
        /// gathered since the last tip; Update advances and compares them only while
        /// FilePath.IsPLAY is true.
        /// </summary>
        public float tips_time;
        public float tips_time_curr;
        public float volume_sound;

        public bool isChange = true;
        /// <summary>
        /// While a zoom button is held, scaler changes by speed_scaler per second; for example,
        /// holding bigger for 2 s from 0.45 gives 0.65, and Update applies no limit.
        /// </summary>
        public float speed_scaler = 0.1f;
        public float scaler = 0.45f;

        public bool isDoingBigger;
        public bool isDoingSmaller;

        private void Awake()
        {
            Instance = this;

            move = GetComponent<MoveManager>();

            tips_time = 30;
            tips_time_curr = 0;
            // The stored sound setting is parsed as a float once here and then used as the volume
            // of every click sound.
            volume_sound = float.Parse(Edata.GetData("Sound_Sound", "0"));

            // Every BVController UI element is switched off first, then only the close button,
            // tips panel and stop-tips are enabled, before InitUI is called.
            BVController.UI.SetAllEnables(false);
            BVController.UI.EnableCloseBtn = true;
            BVController.UI.EnableTipsPanel = true;
            BVController.UI.EnableStopTips = true;
            BVController.InitUI();
            BVController.SwitchToOld();

            // MoveManager is initialised here, before Start calls BtnSanKaiJiHeClick, which
            // reconfigures it and refills its state queue.
            move.Init();

            MoveManager.IsEnable = true;
        }

        private void Start()
        {
            Camera.main.GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_BG", "0"));

            var tex = gameObject.GetComponent<SpeedPicController_3dyd_001>();
            // Selects background index 4 (bg5) and front image 0 (qg1); both calls also play the
            // click sound.
            tex.GetBg(4);
            tex.GetSprite(0);

            move.enableKeyBoard = true;

            // Automatic mode starts at once, and afterwards speed_scaler and scaler are set back
            // to their starting values.
            BtnSanKaiJiHeClick();
            speed_scaler = 0.1f;
            scaler = 0.45f;
        }

        public void ChangImg(GameObject g)
        {
            PlayAudio();

            // isChange decides whether the given object is shown or hidden; it is true by default.
            if (isChange)
            {
                g.SetActive(true);
            }
            else
            {
                g.SetActive(false);
            }
        }

        public void PlayAudio()
        {
            AudioSource.PlayClipAtPoint(btnClip, TipsController.AudioPositon(), volume_sound);
        }

        private void Update()
        {
            // The left and right vectors are mirror images (negated), so both images move apart
            // evenly; for example, offset 2 gives z = -2 on the left and z = 2 on the right.
            hudieShader.SetVector("_OffsetL", new Vector4(-move.offsetBG, 0, -move.offset, 0));
            hudieShader.SetVector("_OffsetR", new Vector4(move.offsetBG, 0, move.offset, 0));

            // Both flags can be set at the same time, and then their changes cancel out.
            if (isDoingBigger)
            {
                scaler += Time.deltaTime * speed_scaler;
            }
            if (isDoingSmaller)
            {
                scaler -= Time.deltaTime * speed_scaler;
            }

            hudieShader.SetFloat("_VideoBackSize", scaler);

            OutString02.text = move.OutPutString02();

            // The tip timer advances only during playback and resets to zero after each tip, so
            // after BtnSanKaiJiHeClick it fires every 15 s.
            if (FilePath.IsPLAY)
            {
                tips_time_curr += Time.deltaTime;
                if (tips_time_curr >= tips_time)
                {
                    TipsController.Play("当一幅图变成两幅图时请点击笑脸");
                    tips_time_curr = 0;
                }
            }
            
        }

        /// <summary>
        /// Resets MoveManager to automatic mode 3 with zero offsets and scale 1. It then refills
        /// the state queue and takes its first state as the current one before InitMaxValue runs.
        /// It also shortens the tip interval to 15 s.
        /// </summary>
        public void BtnSanKaiJiHeClick()
        {
            BVController.StartTime();
            tips_time = 15;
            tips_time_curr = 0;
            move.scale = 1;
            move.isAuto = true;
            move.offset = 0;
            move.offsetBG = 0;
            move.model = 3;
            move.isContinue = true;
            move.stopTime = 0f;

            move.InitQueue();
            move.state = move.stateQueue.Dequeue();

            move.InitMaxValue();

            toggleStart.isOn = true;

            TipsController.Play("当一幅图变成两幅图时请点击笑脸");
        }

        /// <summary>
        /// Called when the user reports seeing two images: it restarts the state sequence from its
        /// beginning and resumes both the timer and the movement.
        /// </summary>
        public void SmalieClick()
        {
            PlayAudio();
            move.ButtonReset();
            move.InitQueue();
            move.state = move.stateQueue.Dequeue();

            BVController.StartTime();
            move.pause = false;

            toggleStart.isOn = true;
        }

        /// <summary>
        /// Keeps the BVController timer and the MoveManager pause flag in step with the toggle.
        /// </summary>
        public void ToogleStartValueChanged()
        {
            PlayAudio();
            if (toggleStart.isOn)
            {
                BVController.StartTime();
                move.pause = false;

            }
            else
            {
                BVController.StopTime();
                move.pause = true;
            }
        }

        /// <summary>
        /// Each Down handler passes the press to MoveManager and turns the toggle on, so a press
        /// also marks a paused session as started; the matching Up handlers only pass the release
        /// on.
        /// </summary>
        public void BtnSanKaiDown()
        {
            move.BtnSanKaiDown();
            toggleStart.isOn = true;
        }

        public void BtnSanKaiUp()
        {
            move.BtnSanKaiUp();
        }

        public void BtnJiHeDown()
        {
            move.BtnJiHeDown();
            toggleStart.isOn = true;
        }

        public void BtnJiHeUp()
        {
            move.BtnJiHeUp();
        }

        /// <summary>
        /// The zoom buttons only set flags, and the scale itself changes in Update for as long as
        /// the flag stays set.
        /// </summary>
        public void BtnBiggerDown()
        {
            Debug.Log("BtnBiggerDown");

            isDoingBigger = true;
        }

        public void BtnBiggerUp()
        {
            Debug.Log("BtnBiggerDown");

            isDoingBigger = false;
        }

        public void BtnSmallerDown()
        {
            Debug.Log("BtnSmallerDown");
            
            isDoingSmaller = true;
        }

        public void BtnSmallerUp()
        {
            Debug.Log("BtnBiggerDown");

            isDoingSmaller = false;
        }

    }
}
