/*
 * Runs one snake's body. Init sets up the head, the tail and two body templates, starts a
 * background growth loop and derives the working status from a base status. Update then moves the
 * head, drags the other nodes along a history of head positions, eats food, checks for deaths,
 * ages buffs and counts down skill cooldowns. targetNodeCount is the length being grown toward,
 * and currentNodeCount is the number of entries in nodes, head and tail included. ChackeLength
 * closes the gap between them one node at a time. currentStatus is rebuilt from baseStatus plus
 * the active buffs whenever the buff set changes.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Games._131DragonAndSnake.Scripts.Buff;

using System.Threading.Tasks;

namespace Games._131DragonAndSnake.Scripts
{


    /// <summary>
    /// 玩家本体
    /// </summary>
    public class RoleMotor : MonoBehaviour
    {
        //偏好
        public string favorite;
        //节点间距
        public float nodeDis;
        //目标节点数量    10*n
        public int targetNodeCount;
        //当前节点数量      
        public int currentNodeCount;
        //头部
        public Transform head;
        public Transform nickName;
        public Transform tail;
        //节点0
        public GameObject node0Obj;
        //节点1
        public GameObject node1Obj;
        //节点实例
        public List<GameObject> nodes;
        //节点位置
        public List<Vector3> positions;
        //节点角度
        public List<Quaternion> rotations;

        //buff列表
        public List<Buff.Buff> Buffs = new List<Buff.Buff>();

        //基础状态
        BaseStatus baseStatus;
        //当前状态
        BaseStatus currentStatus;

        //技能0
        public Skill skill0;
        //技能1
        public Skill skill1;
        //当前节点位置偏移
        int currentNodeDis;
        /// <summary>
        /// 初始化角色
        /// </summary>
        public void Init(int roleindex, string rolename, int skill0index, int skill1index)
        {
            // Random.Range with ints excludes the upper bound, so the spawn lies in -249..248 on
            // each axis and the starting rotation is a whole degree from 0 to 248.
            int x = UnityEngine.Random.Range(-249, 249);
            int y = UnityEngine.Random.Range(-249, 249);
            int rotation = UnityEngine.Random.Range(0, 249);
            this.favorite = this.GetFavorite(roleindex);
            this.nodeDis = 4F;
            // Seven target nodes against the two existing ones (head and tail) means the growth
            // loop adds five body nodes over the first seconds.
            this.targetNodeCount = 7;
            this.currentNodeCount = 2;
            // The prefab's child order is relied on: 0 is the head, 1 the tail, and 2 and 3 the
            // two templates that new body nodes are cloned from.
            this.head = this.transform.GetChild(0);
            this.nickName = this.head.Find("nickname");
            this.tail = this.transform.GetChild(1);
            this.node0Obj = this.transform.GetChild(2).gameObject;
            this.node1Obj = this.transform.GetChild(3).gameObject;
            this.nickName.GetChild(0).GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Text>().text = rolename;
            this.nodes = new List<GameObject>();
            this.positions = new List<Vector3>();
            this.rotations = new List<Quaternion>();
            // nodes starts as head then tail, and the tail stays the last entry as body nodes are
            // inserted before it.
            this.nodes.Add(this.head.gameObject);
            this.nodes.Add(this.tail.gameObject);
            this.head.position = new Vector3(x, y, 0);
            this.head.rotation = Quaternion.Euler(0, 0, rotation);
            this.baseStatus = new BaseStatus
            {
                canRotate = true,
                canMove = true,
                canUseSkill = true,
                isInvinclbe = false,
                moveSpeed = 30,
                rotateSpeed = 3,
                eatRa = 5,
            };
            // Movement, turning, eating and AddBuff read currentStatus; baseStatus is the reset
            // point and the speed reference for node spacing.
            this.currentStatus = DragonAndSnakeGame.Instance.CloneStatus(this.baseStatus);
            this.skill0 = this.GetSkill(skill0index);
            this.skill1 = this.GetSkill(skill1index);
            // Started without await, so the async loop runs alongside Update, checking every 500
            // ms until the templates are gone.
            this.ChackeLength();
        }
        private async void ChackeLength()
        {
            while (true)
            {
                // At most one node is added per half second, so a gap of ten nodes takes five
                // seconds to close.
                if (targetNodeCount > currentNodeCount)
                {
                    // Unity's == treats destroyed objects as null, so the loop ends once these
                    // templates are destroyed.
                    if (this.node0Obj == null || this.node1Obj == null)
                    {
                        return;
                    }
                    GameObject newNode;
                    // Integer division groups counts into bands of ten: 2–9 use node0, 10–19 use
                    // node1, and 20–29 use node0 again, which gives striped sections.
                    if (currentNodeCount / 10 % 2 == 0)
                    {
                        newNode = Instantiate(node0Obj, nodes[nodes.Count - 1].transform.position, nodes[nodes.Count - 1].transform.rotation, transform);
                    }
                    else
                    {
                        newNode = Instantiate(node1Obj, nodes[nodes.Count - 1].transform.position, nodes[nodes.Count - 1].transform.rotation, transform);
                    }
                    // Each new node draws one step further back than the last, and the tail one
                    // lower still; e.g. with 4 entries the node gets -4 and the tail -5.
                    newNode.GetComponent<SpriteRenderer>().sortingOrder = -nodes.Count;
                    tail.GetComponent<SpriteRenderer>().sortingOrder = -nodes.Count - 1;
                    newNode.transform.SetSiblingIndex(currentNodeCount - 1);
                    newNode.SetActive(true);

                    // The tail is pulled off the end and re-added after the new node so it stays
                    // last in nodes.
                    nodes.RemoveAt(nodes.Count - 1);
                    nodes.Add(newNode);
                    nodes.Add(tail.gameObject);
                    currentNodeCount++;
                }
                await Task.Delay(500);
            }
        }
        private void Update()
        {
            this.nickName.eulerAngles = Vector3.zero;
            //头部移动
            if (this.currentStatus.canMove)
            {
                // Travel is along the head's negative up axis, scaled by the current speed and the
                // frame time.
                Vector3 dis = -nodes[0].transform.up.normalized * currentStatus.moveSpeed * Time.deltaTime;
                this.head.position = this.head.position + dis;
                // One history entry is added per moving frame; body nodes sit on these entries, so
                // their spacing is counted in frames.
                this.positions.Add(this.head.position);
                //节点位置偏移   基础速度会被减速冰冻影响
                this.currentNodeDis = Mathf.FloorToInt(this.nodeDis / ((float)this.currentStatus.moveSpeed / (float)this.baseStatus.moveSpeed));
                //删除过于靠前的位置数据
                if (this.positions.Count > this.targetNodeCount * this.nodeDis * 2)
                {
                    // History is capped at targetNodeCount*nodeDis*2 entries (e.g. 7*4*2 = 56),
                    // and only the oldest entry is dropped per frame.
                    this.positions.RemoveAt(0);
                }
                //节点位置偏移
                for (int i = 0; i < this.nodes.Count; i++)
                {
                    // Node i takes the entry i*currentNodeDis frames old. currentNodeDis is
                    // nodeDis scaled by base/current speed: at 30 of 30 it is 4, at 15 it is 8,
                    // and at 60 it is 2, so node gaps stay near four frames of base-speed travel.
                    // The Count check keeps the index at 0 or above until enough history exists.
                    if (this.positions.Count > i * currentNodeDis)
                    {
                        try
                        {
                            this.nodes[i].transform.position = this.positions[this.positions.Count - i * currentNodeDis - 1];
                        }
                        catch (System.Exception e)
                        {
                            //节点偏移异常
                            Debug.LogError(this.gameObject.name + " : " + e.Message + "    " + positions.Count + "    " + i + "    " + currentNodeDis + "   " + nodeDis + "    " + currentStatus.moveSpeed + "     " + baseStatus.moveSpeed);
                        }
                    }
                }
            }
            //吃的东西
            Collider2D[] cs = Physics2D.OverlapCircleAll(new Vector2(this.head.position.x, this.head.position.y), this.currentStatus.eatRa);
            // Food is recognised by name: the part before the first underscore must be food, and
            // the second part is compared with favorite.
            if (cs != null && cs.Length != 0)
            {
                for (int i = 0; i < cs.Length; i++)
                {
                    var nameSplit = cs[i].name.Split('_').ToList();
                    //吃到食物
                    if (nameSplit[0] == "food")
                    {
                        Collider2D col = cs[i];
                        // The collider is removed at once, so the food cannot be caught again
                        // during its half-second shrink toward the head.
                        Destroy(col.GetComponent<Collider2D>());
                        col.transform.DOScale(0, 0.5f);
                        col.transform.DOMove(this.head.position, 0.5f);
                        Destroy(col.gameObject, 0.5f);
                        //食物偏好
                        if (nameSplit.Count > 1 && nameSplit[1] == favorite)
                        {
                            // A favourite food, e.g. food_pizza for a pizza lover, adds two target
                            // nodes; any other food adds one.
                            this.targetNodeCount += 2;
                        }
                        else
                        {
                            this.targetNodeCount++;
                        }
                    }
                }
            }
            //撞墙之后死亡
            bool dead = false;
            // Leaving the ±370 square kills and respawns the snake; dead stops the node check
            // below from calling Death again in the same frame.
            if (Mathf.Abs(this.head.position.x) > 370 || Mathf.Abs(head.position.y) > 370)
            {
                this.Death();
                dead = true;
            }
            //吃到节点之后死亡
            Collider2D[] cs2 = Physics2D.OverlapCircleAll(new Vector2(this.head.position.x, this.head.position.y), 2);
            if (!dead && cs2 != null && cs2.Length != 0)
            {
                for (int i = 0; i < cs2.Length; i++)
                {
                    //自己跳过
                    if (cs2[i].transform.parent == this.transform)
                    {
                        continue;
                    }
                    //碰到节点者死亡
                    if (cs2[i].name.Contains("node"))
                    {
                        // Death runs at most once per frame even if several colliders match. The
                        // call respawns the snake.
                        this.Death();
                        dead = true;
                        break;
                    }
                }
            }
            //吃到其他玩家后死亡
            for (int i = 0; i < DragonAndSnakeGame.Instance.roles.Count; i++)
            {
                //自己跳过
                if (DragonAndSnakeGame.Instance.roles[i] == this)
                {
                    continue;
                }
                //碰到其他玩家者死亡
                float dis = Vector3.Distance(DragonAndSnakeGame.Instance.roles[i].head.position, this.head.position);
                // Heads closer than 2 units kill this snake; the other snake is only affected by
                // its own Update running the same check.
                if (dis < 2)
                {
                    this.Death();
                }
            }
            //buff计时
            for (int i = this.Buffs.Count - 1; i >= 0; i--)
            {
                this.Buffs[i].timeRemain -= Time.deltaTime;
                //buff结束
                if (this.Buffs[i].timeRemain < 0)
                {
                    this.Buffs.RemoveAt(i);
                    //更新状态
                    this.UpdateCurrentStatus();
                }
            }
            //技能冷却
            this.skill0.CdRemain -= Time.deltaTime;
            this.skill1.CdRemain -= Time.deltaTime;

        }
        /// <summary>
        /// 转弯  传入角度  
        /// </summary>
        public void Turn(float angle)
        {
            //无法转弯
            if (!this.currentStatus.canRotate)
            {
                return;
            }
            //角度渐向目标值
            nodes[0].transform.rotation = Quaternion.RotateTowards(nodes[0].transform.rotation, Quaternion.Euler(0f, 0f, angle), this.currentStatus.rotateSpeed);
        }
        /// <summary>
        /// 添加buff
        /// </summary>
        public void AddBuff(Buff.Buff buff)
        {
            //如果当前无敌 忽略所有debuff
            if (buff.debuff && this.currentStatus.isInvinclbe)
            {
                // Debuffs are dropped outright while the current status is invincible.
                return;
            }
            //刷新已有的buff
            bool isHas = false;
            for (int i = 0; i < this.Buffs.Count; i++)
            {
                // A buff with the same Name extends the held one by the new buff's time instead of
                // stacking; the status is not rebuilt because the buff set is unchanged.
                if (this.Buffs[i].Name == buff.Name)
                {
                    isHas = true;
                    this.Buffs[i].timeRemain += buff.time;
                }
            }
            //添加新建buff
            if (isHas == false)
            {
                this.Buffs.Add(buff);
                //更新状态
                this.UpdateCurrentStatus();
            }
        }
        /// <summary>
        /// 更新buff并应用
        /// </summary>
        public void UpdateCurrentStatus()
        {
            // Starts from baseStatus each time and hands the result, together with baseStatus, to
            // every buff's Do in list order, so the effects of removed buffs disappear on the next
            // rebuild.
            this.currentStatus = DragonAndSnakeGame.Instance.CloneStatus(baseStatus);
            for (int i = 0; i < Buffs.Count; i++)
            {
                this.Buffs[i].Do(this.currentStatus, this.baseStatus);
            }
        }
        /// <summary>
        /// 移除所有debuff
        /// </summary>
        public void ClearDeBuff()
        {
            for (int i = this.Buffs.Count - 1; i >= 0; i--)
            {
                if (this.Buffs[i].debuff)
                {
                    // Walking backwards keeps removal from skipping entries; the status is rebuilt
                    // on every pass.
                    this.Buffs.RemoveAt(i);
                }
                //更新状态
                this.UpdateCurrentStatus();
            }
        }
        /// <summary>
        /// 死亡并转移数据
        /// </summary>
        public void Death()
        {
            // Reseeds the shared UnityEngine.Random from the clock ticks before the respawn
            // position is drawn.
            UnityEngine.Random.InitState((int)DateTime.Now.Ticks);
            //转移数据值所有节点销毁
            this.DestroyNode(this.currentNodeCount - 2);
            this.currentNodeCount = 2;
            // Keeps half the growth beyond two nodes, with a floor of 7: 20 becomes floor(9)+2 =
            // 11, while 10 becomes 6 and is raised to 7. The growth loop then rebuilds the body up
            // to that count.
            this.targetNodeCount = Mathf.Max((Mathf.FloorToInt((this.targetNodeCount - 2) / 2f) + 2), 7);
            //头部重生到随机位置
            this.head.transform.position = new Vector3((1 - UnityEngine.Random.value * 2) * 250f, (1 - UnityEngine.Random.value * 2) * 250f, 0);
            this.head.transform.rotation = Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, 360f));
            //清空buff
            this.Buffs = new List<Buff.Buff>();
            //状态更新
            this.currentStatus = DragonAndSnakeGame.Instance.CloneStatus(this.baseStatus);

        }
        /// <summary>
        /// 销毁节点
        /// </summary>
        public void DestroyNode(int count)
        {
            for (int i = 0; i < count; i++)
            {
                // Always removes the node just before the tail. With currentNodeCount 5, the list
                // head,n1,n2,n3,tail loses index 3, then 2, then 1, leaving head and tail.
                Destroy(this.nodes[this.currentNodeCount - 2]);
                this.nodes.RemoveAt(this.currentNodeCount - 2);
                this.currentNodeCount--;
            }
        }
        /// <summary>
        /// Indices 0–6 have named foods; 7 and any other value fall to cabbage.
        /// </summary>
        string GetFavorite(int index)
        {
            switch (index)
            {
                case 0:
                    return "pizza";
                case 1:
                    return "rice";
                case 2:
                    return "cream";
                case 3:
                    return "sausage";
                case 4:
                    return "bamboo";
                case 5:
                    return "juice";
                case 6:
                    return "banana";
                default:
                    return "cabbage";
            }
        }
        /// <summary>
        /// Indices 0–6 each give one skill bound to this motor; any other index gives null.
        /// </summary>
        Skill GetSkill(int index)
        {
            switch (index)
            {
                case 0:
                    return new Skill_Shoe(this);
                case 1:
                    return new Skill_Cleaner(this);
                case 2:
                    return new Skill_Rocket(this);
                case 3:
                    return new Skill_Agnel(this);
                case 4:
                    return new Skill_Seccotine(this);
                case 5:
                    return new Skill_Wine(this);
                case 6:
                    return new Skill_Net(this);
                default:
                    return null;
            }
        }

    }
}
