/*
 * A ten-second-cooldown skill that gives the caster Buff_Eat and spins a marker in front of the
 * head for five seconds before removing it.
 */
namespace Games._131DragonAndSnake.Scripts
{
    using DG.Tweening;
    using EyeYogaV2.Engine;
    using Games._131DragonAndSnake.Scripts.Buff;
    using System.Threading.Tasks;
    using UnityEngine;
    public class Skill_Cleaner : Skill
    {
        //技能名字
        public override string Name { get { return "吸尘器"; } }
        //冷却时间
        public override float Cd { get { return 10; } }

        public Skill_Cleaner(RoleMotor sender)
        {
            this.sender = sender;
        }
        //施法
        public async override void Release()
        {
            if (this.CdRemain < 0)
            {
                this.CdRemain = this.Cd;
                this.sender.AddBuff(new Buff_Eat());

                var go = SceneManager.LoadSceneAssets("skill_cleaner");
                go.transform.SetParent(this.sender.head);
                // Local down is the head's direction of travel, so the marker sits 10 units ahead.
                go.transform.localPosition = Vector3.down * 10;
                go.transform.localRotation = Quaternion.identity;
                go.transform.localScale = Vector3.zero;
                go.transform.DOScale(1, 0.5f);
                go.transform.DOScale(0, 0.5f).SetDelay(4.5f);
                // Steps on awaited delays rather than frames. Each step waits fixedDeltaTime in
                // whole milliseconds (0.02 gives 20 ms) and turns about 2°, roughly 100° per
                // second. Release returns to its caller at the first await.
                for (float time = 0; time < 5; time += Time.fixedDeltaTime)
                {
                    // Unity's null check stops the loop if the marker was destroyed along with the
                    // head.
                    if (go == null)
                    {
                        break;
                    }
                    go.transform.localEulerAngles = go.transform.localEulerAngles + Vector3.forward * Time.fixedDeltaTime * 100;
                    await Task.Delay(((int)(Time.fixedDeltaTime * 1000)));
                }
                // Destroy is only allowed in play mode, so outside it DestroyImmediate is used.
                if (Application.isPlaying)
                {
                    GameObject.Destroy(go);
                }
                else
                {
                    Object.DestroyImmediate(go);
                }
            }
        }
    }
}
