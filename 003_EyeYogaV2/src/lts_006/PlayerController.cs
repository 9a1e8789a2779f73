/*
 * Moves the ball in 1.5-unit steps in response to keys or the on-screen arrow flags set by
 * WaterCon's button handlers, and plays a move sound for each step. Input stops once
 * WaterCon.isOver is true. Start gives the ball's Stero2D the current negative changeDisPix
 * offset.
 */
using UnityEngine;
using JALLERO.Stero;
using EyeYogaV2.Engine;

namespace lts_006
{
    public class PLayerController : MonoBehaviour
    {
        public AudioClip moveClip;
        public Stero2D stero;
        public static PLayerController instance;
        public void Awake()
        {
            instance = this;
        }
        private void Start()
        {
            BVController.StartTime();
            stero.offset = -BVController.changeDisPix;
        }
        // Update is called once per frame
        void Update()
        {
            if (WaterCon.instance.isOver) { return; }
            // The up step has no position limit here.
            if (WaterCon.instance.IsButtonUpClick ||
                Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow))
            {
                WaterCon.instance.IsButtonUpClick = false;
                AudioSource.PlayClipAtPoint(moveClip, transform.position,
                        float.Parse(Edata.GetData("Sound_Sound", "0")));
                transform.Translate(0, 1.5f, 0);
            }
            // The bounds test applies to both key and button presses.
            if ((WaterCon.instance.IsButtonDownClick ||
                Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow)) &&
                transform.position.y >= -1f)
            {
                AudioSource.PlayClipAtPoint(moveClip, transform.position,
                        float.Parse(Edata.GetData("Sound_Sound", "0")));
                transform.Translate(0, -1.5f, 0);
            }
            // Each button flag is cleared after its check whether or not the step happened, so a
            // press blocked by a bound is dropped rather than kept for a later frame.
            WaterCon.instance.IsButtonDownClick = false;
            // Bounds are tested before the step: at x 7.5 a right step goes to 9, after which
            // right is refused. Left stops the same way once x is below −7.5, and down once y is
            // below −1.
            if ((WaterCon.instance.IsButtonLeftClick ||
                Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow)) &&
                transform.position.x >= -7.5f)
            {
                AudioSource.PlayClipAtPoint(moveClip, transform.position,
                        float.Parse(Edata.GetData("Sound_Sound", "0")));
                transform.Translate(-1.5f, 0, 0);
            }
            WaterCon.instance.IsButtonLeftClick = false;
            if ((WaterCon.instance.IsButtonRightClick ||
                Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow)) &&
                transform.position.x <= 7.5f)
            {
                AudioSource.PlayClipAtPoint(moveClip, transform.position,
                        float.Parse(Edata.GetData("Sound_Sound", "0")));
                transform.Translate(1.5f, 0, 0);
            }
            WaterCon.instance.IsButtonRightClick = false;
        }
    }
}
