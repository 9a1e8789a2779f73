/*
 * A ten-second-cooldown skill that adds Buff_Slowdown to the nearest other snake and leaves a glue
 * mark where that snake's head was. Unlike the net and the rocket, it has no short range limit:
 * any other snake under 600 units is hit.
 */
using DG.Tweening;
using EyeYogaV2.Engine;
using Games._131DragonAndSnake.Scripts.Buff;
using UnityEngine;
namespace Games._131DragonAndSnake.Scripts
{
    public class Skill_Seccotine : Skill
    {
        //技能名字
        public override string Name { get { return "强力胶"; } }
        //冷却时间
        public override float Cd { get { return 10; } }

        public Skill_Seccotine(RoleMotor sender)
        {
            this.sender = sender;
        }
        //施法
        public override void Release()
        {
            if (this.CdRemain < 0)
            {
                this.CdRemain = this.Cd;
                int nearestIndex = 0;
                // The 600 starting sentinel means no target is found beyond that range.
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
                // With no other snake in the list, nearestDis stays 600 and nothing happens,
                // though the cooldown is spent.
                if (nearestDis < 600)
                {
                    roles[nearestIndex].AddBuff(new Buff_Slowdown());
                    var go = SceneManager.LoadSceneAssets("skill_seccotine");
                    // The mark is placed, not parented, so it stays where it was put as the target
                    // moves on.
                    go.transform.position = roles[nearestIndex].head.position;
                    DragonAndSnakeGame.Instance.ChangeColor(go.GetComponent<SpriteRenderer>(), Color.white, 0.5f, 0f);
                    // The colour is set to white and then to clear through ChangeColor, with last
                    // arguments 0 and 3; the mark is destroyed after 4 s.
                    DragonAndSnakeGame.Instance.ChangeColor(go.GetComponent<SpriteRenderer>(), Color.clear, 0.5f, 3f);
                    GameObject.Destroy(go, 4f);
                }
            }
        }
    }
}
