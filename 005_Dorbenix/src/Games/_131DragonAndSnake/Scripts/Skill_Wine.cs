using Games._131DragonAndSnake.Scripts.Buff;
using UnityEngine;
namespace Games._131DragonAndSnake.Scripts
{
    public class Skill_Wine : Skill
    {
        //技能名字
        public override string Name { get { return "酒"; } }
        //冷却时间
        public override float Cd { get { return 10; } }

        public Skill_Wine(RoleMotor sender)
        {
            this.sender = sender;
        }
        //施法：50以内最近的对手醉酒减速
        public override void Release()
        {
            if (this.CdRemain < 0)
            {
                this.CdRemain = this.Cd;
                int nearestIndex = 0;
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
                    roles[nearestIndex].AddBuff(new Buff_Slowdown());
                }
            }
        }
    }
}
