/*
 * A ten-second-cooldown skill that strips the caster's debuffs, adds Buff_Invincible and shows a
 * three-second effect 10 units behind the head, on the side opposite its travel.
 */
using DG.Tweening;
using EyeYogaV2.Engine;
using Games._131DragonAndSnake.Scripts.Buff;
using UnityEngine;
namespace Games._131DragonAndSnake.Scripts
{
    public class Skill_Agnel : Skill
    {
        //技能名字
        public override string Name { get { return "天使"; } }
        //冷却时间
        public override float Cd { get { return 10; } }

        public Skill_Agnel(RoleMotor sender)
        {
            this.sender = sender;
        }
        //施法
        public override void Release()
        {
            if (this.CdRemain < 0)
            {
                this.CdRemain = this.Cd;

                // Debuffs already held are removed here, since AddBuff's invincibility check only
                // screens new ones.
                this.sender.ClearDeBuff();
                this.sender.AddBuff(new Buff_Invincible());

                var go = SceneManager.LoadSceneAssets("skill_agnel");
                go.transform.SetParent(this.sender.head.transform);
                go.transform.localPosition = Vector3.up * 10f;
                go.transform.localEulerAngles = Vector3.forward * 180f;
                go.transform.localScale = Vector3.zero;
                // Grows over 0.5 s, starts shrinking at 2.5 s and is destroyed at 3 s.
                go.transform.DOScale(1, 0.5f);
                go.transform.DOScale(0, 0.5f).SetDelay(2.5f);
                GameObject.Destroy(go, 3f);
            }
        }
    }
}
