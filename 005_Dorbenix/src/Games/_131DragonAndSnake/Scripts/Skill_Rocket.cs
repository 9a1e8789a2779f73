/*
 * A thirty-second-cooldown skill that kills the nearest other snake within 25 units. A rocket
 * rises 20 units above the caster's head, then drops from that height onto the target's moving
 * head. On landing it shows a fading blast and calls the target's Death, which respawns it
 * shorter. The flight runs on awaited delays, so Release returns to its caller at the first wait
 * while the flight continues.
 */
using DG.Tweening;
using EyeYogaV2.Engine;
using System.Threading.Tasks;
using UnityEngine;
namespace Games._131DragonAndSnake.Scripts
{
    public class Skill_Rocket : Skill
    {
        //技能名字
        public override string Name { get { return "发射火箭"; } }
        //冷却时间
        public override float Cd { get { return 30; } }

        public Skill_Rocket(RoleMotor sender)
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
                // Fires only under 25 units; the cooldown is already spent even if no snake
                // qualifies.
                if (nearestDis < 25)
                {
                    var go = SceneManager.LoadSceneAssets("skill_pocket");
                    go.transform.localScale = Vector3.one * 10;
                    go.transform.position = this.sender.head.transform.position;
                    go.transform.rotation = Quaternion.Euler(Vector3.forward * -45);

                    RoleMotor target = roles[nearestIndex];
                    float height = 0;
                    // Rises at 40 units per second while staying above the caster's moving head.
                    // With fixedDeltaTime 0.02 that is 0.8 per 20 ms step, so 25 steps reach 20.
                    while (height < 20)
                    {
                        // Unity's null check ends the skill without a blast if the rocket was
                        // destroyed mid-flight.
                        if (go == null)
                        {
                            return;
                        }
                        go.transform.position = this.sender.head.position + Vector3.up * height;
                        height += 40 * Time.fixedDeltaTime;
                        await Task.Delay(((int)(Time.fixedDeltaTime * 1000)));
                    }
                    go.transform.eulerAngles = Vector3.forward * 135;
                    // Descends at the same rate above the target's current head, so moving does
                    // not let the target escape.
                    while (height > 0 && target != null)
                    {
                        if (go == null)
                        {
                            return;
                        }
                        go.transform.position = target.head.position + Vector3.up * height;
                        height -= 40 * Time.fixedDeltaTime;
                        await Task.Delay(((int)(Time.fixedDeltaTime * 1000)));
                    }
                    // Destroy is only allowed in play mode; DestroyImmediate covers the other
                    // case.
                    if (Application.isPlaying)
                    {
                        GameObject.Destroy(go);
                    }
                    else
                    {
                        Object.DestroyImmediate(go);
                    }
                    // The drop ends with no hit when its target is gone (the round was left).
                    if (target == null)
                    {
                        return;
                    }
                    //boom     position
                    var boom = SceneManager.LoadSceneAssets("skill_rocket_boom");
                    boom.transform.position = target.head.transform.position;
                    boom.transform.rotation = Quaternion.identity;

                    // Death strips the target back to head and tail, shrinks its target length and
                    // moves it to a random point.
                    target.Death();

                    DragonAndSnakeGame.Instance.ChangeColor(boom.GetComponent<SpriteRenderer>(), Color.clear, 0.5f, 1);
                    if (Application.isPlaying)
                    {
                        // The blast is removed one second after it appears.
                        GameObject.Destroy(boom, 1);
                    }
                    else
                    {
                        Object.DestroyImmediate(boom);
                    }
                }
            }
        }
    }
}
