/*
 * A five-second-cooldown skill, the shortest of these skills, that adds Buff_SleepUp to the caster
 * and shows a shoe in front of its head for five seconds.
 */
using DG.Tweening;
using EyeYogaV2.Engine;
using Games._131DragonAndSnake.Scripts.Buff;
using UnityEngine;
namespace Games._131DragonAndSnake.Scripts
{
    public class Skill_Shoe : Skill
    {
        //技能名字
        public override string Name { get { return "鞋子"; } }
        //冷却时间
        public override float Cd { get { return 5; } }
        public Skill_Shoe(RoleMotor sender)
        {
            this.sender = sender;
        }
        //施法
        public override void Release()
        {
            if (this.CdRemain < 0)
            {
                this.CdRemain = this.Cd;
                this.sender.AddBuff(new Buff_SleepUp());

                var go = SceneManager.LoadSceneAssets("skill_shoe");
                go.transform.parent = this.sender.head;
                // Local down is the travel direction, so the shoe rides 10 units ahead; it grows
                // over 0.5 s, shrinks from 4.5 s and is destroyed at 5 s.
                go.transform.localPosition = Vector3.down * 10;
                go.transform.localRotation = Quaternion.identity;
                go.transform.localScale = Vector3.zero;
                go.transform.DOScale(1, 0.5f);
                go.transform.DOScale(0, 0.5f).SetDelay(4.5f);
                GameObject.Destroy(go, 5f);
            }
        }
    }
}
