/*
 * Controls the angler. While isPlayerMove is true, the player follows the joystick or the mouse
 * horizontally. A click or joystick button 0 starts a cast: movement stops, the hook collider is
 * enabled, and the hook is driven every frame until FishgordTrigger sets isPlayerMove back to
 * true. Init resets the hook and places the player at local (0, 640, 0).
 */
using UnityEngine;

namespace sjjx_009
{
    public class Player : MonoBehaviour
    {
        float moveSpeed = 20;
        
        Vector3 playerPos = new Vector3(0, 640, 0);

        public FishgordTrigger fishgord;
        public bool isPlayerMove = true;
        bool isdirDown = true;

        /// <summary>
        /// Units per second for stick input, scaled by deltaTime.
        /// </summary>
        float stick_move_speed = 400;
        public void Init()
        {
            fishgord.Init();
            this.transform.localPosition = playerPos;

		}

		public void Update()
        {
            if (isPlayerMove)
            {
                PlayerMove();                
            }

            // Attack runs every frame, so a press both stops movement and moves the hook in the
            // same frame.
            Attack();
        }        

        /// <summary>
        /// 攻击
        /// </summary>
        void Attack() {
            // A press during a cast re-enables the hook collider even after a catch has disabled
            // it.
            if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Joystick1Button0))
            {
                Main.ins.audioSvc.PlayAudio(Constans.ClipFishing);
                isPlayerMove = false;
                fishgord.GetComponent<BoxCollider>().enabled = true;
            }

            if (!isPlayerMove)
            {
                fishgord.FishGordMove();
            }
        }
        /// <summary>
        /// 锁定玩家位置
        /// </summary>
        void LockPlayerPos(float x) {

            // Moves by the mouse's X delta times moveSpeed, then clamps local x to between -x and
            // x; with x = 300, local 320 becomes 300.
            float h = UnityEngine.Input.GetAxis("Mouse X");
            transform.Translate(new Vector3(h * moveSpeed, 0, 0));
            if (transform.localPosition.x <= -x)
                transform.localPosition = new Vector3(-x, transform.localPosition.y, transform.localPosition.z);
            else if (transform.localPosition.x >= x)
                transform.localPosition = new Vector3(x, transform.localPosition.y, transform.localPosition.z);
        }

        public void PlayerMove() {
            float xpos = 0;
            if (JoystickWatcher.IsUseJoySticks)
            {
                xpos = 0f;
                // When both axes are non-zero, HValue wins because it is assigned last.
                if (JoystickWatcher.XValue != 0)
                {
                    xpos =  JoystickWatcher.XValue * stick_move_speed * Time.deltaTime;
                }
                if (JoystickWatcher.HValue != 0)
                {
                    xpos = JoystickWatcher.HValue * stick_move_speed * Time.deltaTime;
                }

                // Applied in world space with no clamp.
                transform.position = new Vector3(transform.position.x + xpos, transform.position.y, transform.position.z);
            }
            else
            {
                Vector3 temp = Input.mousePosition;
                // Uses the mouse's screen-pixel x as the world x, so it lines up with the pointer
                // only where one world unit equals one pixel.
                transform.position = new Vector3(temp.x, this.transform.position.y, this.transform.position.z);
            }          
         
        }
    }
}
