/*
 * Moves the player's sprite left or right from on-screen buttons, the keyboard or a joystick. Each
 * frame it also sets the sprite's opacity from the check settings loaded in Awake.
 */
using EyeYogaV2.Engine;
using UnityEngine;

namespace prinotra
{
    public class MoveController : MonoBehaviour
    {
        private SpriteRenderer sR;

        private Color color;

        public float speed = 5f;

        private TreatManager.AdjuectData checkData;

        private void Awake()
        {
            checkData = TreatManager.AdjustSetting("simultaneousvisioncheck");
        }

        private void Start()
        {
            sR = GetComponent<SpriteRenderer>();
            color = sR.color;
        }

        private void Update()
        {
            // Left and right are checked separately, so holding both moves by -speed and then
            // +speed and the sprite stays put. Speed is in units per second through
            // Time.deltaTime.
            if (ktdw.Instance.isBtnLeftPress || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow) || JoystickWatcher.XValue < 0 || JoystickWatcher.HValue < 0)
            {
                transform.Translate(new Vector3(-speed, 0, 0) * Time.deltaTime);
            }
            if (ktdw.Instance.isBtnRightPress || Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow) || JoystickWatcher.XValue > 0 || JoystickWatcher.HValue > 0)
            {
                transform.Translate(new Vector3(speed, 0, 0) * Time.deltaTime);
            }

            //判断角色的属性
            if (checkData.mainEye == "右眼为主导眼" || checkData.mainEye == "右眼被抑制")
            {
                // Only alpha changes, since RGB is copied from the current colour. For the two
                // listed mainEye values alpha comes from checkData, and for any other value it is
                // forced to 1.
                sR.color = new Color(sR.color.r, sR.color.g, sR.color.b, checkData.Alpha);
            }
            else
            {
                sR.color =new Color(sR.color.r, sR.color.g, sR.color.b, 1f);
            }
        }

        private void FixedUpdate()
        {

        }
    }
}
