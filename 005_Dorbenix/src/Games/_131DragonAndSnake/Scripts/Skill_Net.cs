/*
 * A ten-second-cooldown skill that finds the nearest other snake. If that head is under 50 units
 * away, it throws a spinning net that follows the head and adds Buff_Freeze on arrival. The
 * cooldown is spent even when no snake is close enough.
 */
namespace Games._131DragonAndSnake.Scripts
{
    using DG.Tweening;
    using EyeYogaV2.Engine;
    using Games._131DragonAndSnake.Scripts.Buff;
    using System.Threading.Tasks;
    using UnityEngine;
    public class Skill_Net : Skill
    {
        //技能名字
        public override string Name { get { return "撒网"; } }
        //冷却时间
        public override float Cd { get { return 10; } }

        public Skill_Net(RoleMotor sender)
        {
            this.sender = sender;
        }
        //施法
        public async override void Release()
        {
            if (this.CdRemain < 0)
            {
                this.CdRemain = this.Cd;
                int nearestIndex = 0;
                // 600 is the starting best distance, so a snake farther than that is never picked;
                // with no other snake, nearestIndex stays 0 but the range check fails.
                float nearestDis = 600;
                var roles = DragonAndSnakeGame.Instance.roles;
                for (int i = 0; i < roles.Count; i++)
                {
                    if (roles[i] != this.sender)
                    {
                        float dis = Vector3.Distance(roles[i].head.position, this.sender.head.position);
                        if (dis < nearestDis)
                        {
                            nearestDis = dis;
                            nearestIndex = i;
                        }
                    }
                }
                if (nearestDis < 50)
                {
                    var go = SceneManager.LoadSceneAssets("skill_net");
                    go.transform.position = this.sender.head.position;
                    go.transform.localScale = Vector3.zero;
                    // The net spawns at the caster's head and grows to scale 10 over 0.5 s while
                    // already in flight.
                    go.transform.DOScale(10, 0.5f);
                    RoleMotor target = roles[nearestIndex];
                    float dis = Vector3.Distance(target.head.position, go.transform.position);
                    // The flight ends when its target is gone (the round was left and its roles
                    // destroyed).
                    while (dis > 1 && target != null)
                    {
                        // Each step spins the net about 200° per second and moves it up to 100
                        // units per second toward the target's current head, so a moving target is
                        // chased until the gap is 1 unit or less.
                        go.transform.localEulerAngles = go.transform.localEulerAngles + Vector3.forward * 200 * Time.fixedDeltaTime;
                        go.transform.position = Vector3.MoveTowards(go.transform.position, target.head.position, 100 * Time.fixedDeltaTime);
                        dis = Vector3.Distance(go.transform.position, target.head.position);
                        await Task.Delay(((int)(Time.fixedDeltaTime * 1000)));
                    }
                    if (target != null)
                    {
                        target.AddBuff(new Buff_Freeze());
                    }
                    // The net stays 3 s after arriving and is then destroyed.
                    GameObject.Destroy(go, 3f);
                }
            }
        }
    }
}
