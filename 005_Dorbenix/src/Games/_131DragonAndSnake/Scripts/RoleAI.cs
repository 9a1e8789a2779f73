/*
 * Drives a computer-controlled snake. The constructor picks a random look, name and two different
 * skills and builds a RoleMotor from the matching role prefab. Update then chooses one heading per
 * call and passes it to the motor's Turn. Later checks in Update overwrite earlier ones: wall
 * rules win over other players, players win over the scanned object, and that wins over keeping
 * the current course.
 */
using Games._131DragonAndSnake.Scripts.Buff;
using UnityEngine;
using EyeYogaV2.Engine;
namespace Games._131DragonAndSnake.Scripts
{
    public class RoleAI
    {
        /// <summary>
        /// AI的玩家本体
        /// </summary>
        public RoleMotor motor;

        public RoleAI()
        {
            //初始化AI的形象id
            int roleindex = Mathf.FloorToInt(UnityEngine.Random.Range(0f, 8));
            //初始化AI的name
            int nameIndex = UnityEngine.Random.Range(0, DragonAndSnakeGame.Instance.allnames.Length);
            //初始化AI的技能
            int skill0Index = UnityEngine.Random.Range(0, 7);
            // Indices 0 to 6 match every case of RoleMotor.GetSkill, so neither skill is null; the
            // loop redraws the second until it differs from the first.
            int skill1Index = UnityEngine.Random.Range(0, 7);
            while (skill1Index == skill0Index)
            {
                skill1Index = UnityEngine.Random.Range(0, 7);
            }
            //初始化AI的Motor
            GameObject rolePrefab = SceneManager.LoadSceneAssets("role" + roleindex.ToString());
            this.motor = rolePrefab.AddComponent<RoleMotor>();
            this.motor.Init(roleindex, DragonAndSnakeGame.Instance.allnames[nameIndex], skill0Index, skill1Index);
        }
        /// <summary>
        /// 运行中方法
        /// </summary>
        public void Update()
        {
            //这一帧即将要转向的角度 
            float nextAngle = Mathf.Atan2(this.motor.head.up.y, this.motor.head.up.x) * Mathf.Rad2Deg - 90f;
            //前方一定范围内是否有更近的目标
            Transform target = null;
            //前方感应圆内其他物体
            Collider[] cs = Physics.OverlapSphere(this.motor.head.position, 30);
            // Takes the first collider in the returned array that is not one of this snake's own
            // children, which is not necessarily the closest.
            for (int i = 0; i < cs.Length; i++)
            {
                //如果时自己 跳过
                if (cs[i].transform.parent == this.motor.transform)
                {
                    continue;
                }
                //将目标交换为具体gameobject
                else
                {
                    target = cs[i].transform;
                    break;
                }
            }
            //如果感应圆内有内容
            if (target != null)
            {
                //是食物 前往
                if (target.name.StartsWith("food"))
                {
                    Vector3 dir1 = target.position - this.motor.head.position;
                    // The head travels along its negative up axis, so a Z rotation of angle+90
                    // makes it travel toward the direction. For example, food straight to the
                    // right gives atan2 0 and rotation 90, so up is (-1,0) and travel is (1,0).
                    // The starting nextAngle maps back to the current rotation, so with nothing
                    // found the course is kept.
                    nextAngle = Mathf.Atan2(dir1.y, dir1.x) * Mathf.Rad2Deg + 90f;
                }
                //是节点 逃跑
                if (target.name.StartsWith("node"))
                {
                    Vector3 dir1 = target.position - this.motor.head.position;
                    // Minus 90 instead makes up point at the node, so travel is directly away from
                    // it.
                    nextAngle = Mathf.Atan2(dir1.y, dir1.x) * Mathf.Rad2Deg - 90f;
                }

            }
            //其他玩家
            for (int i = 0; i < DragonAndSnakeGame.Instance.roles.Count; i++)
            {
                //自己
                if (DragonAndSnakeGame.Instance.roles[i] == this.motor)
                {
                    continue;
                }
                //距离
                float dis = Vector3.Distance(DragonAndSnakeGame.Instance.roles[i].head.position, this.motor.head.position);
                //如果对方的节点数多 逃跑
                if (dis <= 30)
                {
                    // Within 30 units a snake with a higher targetNodeCount is fled and an equal
                    // or smaller one is chased; with several in range, the last one in the roles
                    // list decides.
                    if (DragonAndSnakeGame.Instance.roles[i].targetNodeCount > this.motor.targetNodeCount)
                    {
                        Vector3 dir2 = DragonAndSnakeGame.Instance.roles[i].head.position - this.motor.head.position;
                        nextAngle = Mathf.Atan2(dir2.y, dir2.x) * Mathf.Rad2Deg - 90f;
                    }
                    //否则 前往
                    else
                    {
                        Vector3 dir2 = DragonAndSnakeGame.Instance.roles[i].head.position - this.motor.head.position;
                        nextAngle = Mathf.Atan2(dir2.y, dir2.x) * Mathf.Rad2Deg + 90f;
                        //释放技能
                        this.motor.skill0.Release();
                        // Called every frame while chasing; Release only fires once that skill's
                        // own cooldown has gone negative.
                        this.motor.skill1.Release();
                    }
                }
            }
            //不要碰墙！
            if (this.motor.head.position.x + 20 > 300)
            {
                // Each wall check sets a heading back toward the centre once the head is within 20
                // units of the ±300 line. For example, rotation -90 gives travel (-1,0). The y
                // checks come last, so they decide near a corner.
                nextAngle = -90;
            }
            if (this.motor.head.position.x - 20 < -300)
            {
                nextAngle = 90;
            }
            if (this.motor.head.position.y + 20 > 300)
            {
                nextAngle = 0;
            }
            if (this.motor.head.position.y - 20 < -300)
            {
                nextAngle = 180;
            }
            //转弯
            this.motor.Turn(nextAngle);

        }

    }
}
