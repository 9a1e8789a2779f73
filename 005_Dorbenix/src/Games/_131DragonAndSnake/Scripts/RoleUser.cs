/*
 * Connects the mouse to the player's snake. The constructor builds the motor from the chosen role
 * prefab and shows its direction marker. Each Update centres the camera on the head, points the
 * marker and the head toward the mouse, and fires a skill on a click.
 */
namespace Games._131DragonAndSnake.Scripts
{
    using UnityEngine;
    using EyeYogaV2.Engine;
    public class RoleUser
    {
        /// <summary>
        /// 人类玩家的玩家本体
        /// </summary>
        public RoleMotor motor;
        /// <summary>
        /// 方向指示器
        /// </summary>
        Transform dir;
        /// <summary>
        /// 摄像机
        /// </summary>
        Camera Camera;
        public RoleUser(int roleindex, string rolename, int skill0index, int skill1index)
        {
            this.Camera = Camera.main;
            //初始化玩家的Motor
            GameObject rolePrefab = SceneManager.LoadSceneAssets("role" + roleindex.ToString());
            this.motor = rolePrefab.AddComponent<RoleMotor>();
            this.motor.Init(roleindex, rolename, skill0index, skill1index);

            //获取玩家的指向
            this.dir = this.motor.head.Find("dir");
            this.dir.gameObject.SetActive(true);
        }
        public void Update()
        {
            //摄像机位置
            this.Camera.transform.position = this.motor.head.position + Vector3.forward * -10;
            //鼠标世界位置
            Vector3 mousePos = this.Camera.ScreenToWorldPoint(UnityEngine.Input.mousePosition);
            //指示器相对鼠标的角度

            Vector3 dr = this.Camera.transform.position - mousePos;
            // dr points from the mouse to the camera, so adding 180 aims the marker at the mouse.
            // dirAngle-90 equals the mouse direction plus 90, the angle that makes the head travel
            // toward the mouse.
            float dirAngle = Mathf.Atan2(dr.y, dr.x) * Mathf.Rad2Deg;
            this.dir.eulerAngles = new Vector3(0, 0, dirAngle + 180);
            //玩家转弯
            this.motor.Turn(dirAngle - 90);
            //左键点击使用技能0
            if (UnityEngine.Input.GetMouseButtonDown(0))
            {
                this.motor.skill0.Release();
                // Returning here means a left click wins when both buttons go down in the same
                // frame.
                return;
            }
            //右键点击使用技能1
            if (UnityEngine.Input.GetMouseButtonDown(1))
            {
                this.motor.skill1.Release();
            }
        }
    }
}
