/*
 * The hook of the fishing rod. While Player is not moving, Player calls FishGordMove each frame
 * and the hook travels down at MoveSpeed; hitting a wall reverses it. Hitting a fish sets the
 * speed to -300 so the hook reels up, attaches the fish, counts it by type, and scores it if its
 * type matches Answer's target. LockFishgrodPos ends the cast once the hook rises above its rest
 * position, handing movement back to Player and destroying the attached fish. Score and goal are
 * shared with Btn and shown through BVController's UI.
 */
using EyeYogaV2.Engine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace sjjx_009
{
    public class FishgordTrigger : MonoBehaviour
    {
        float temp;
        public UnityEngine.UI.Text[] txtFishScore;

        /// <summary>
        /// Catch counts per fish type, indexed by FishType 0 to 4; they are never reset here.
        /// </summary>
        int[] num = new int[5];
        Player player;
        public UnityEngine.UI.Text ScoreText;
        public UnityEngine.UI.Text GoalText;
        public Vector3 defultFishgroPos = Vector3.zero;

        /// <summary>
        /// 竿移动的速度
        /// </summary>
        public float MoveSpeed { get; set; } = 300;
        public int goal = 3;
        public int score = 0;
        GameObject goFish;
        public static FishgordTrigger ins;

        public void Awake()
        {
            ins = this;
            // Matches Answer.sum's default of 3.
            GoalText.text = "3";

        }
        public void Init() {
            // The Player component sits two levels up from the hook.
            player = transform.parent.parent.GetComponent<Player>();                    

            // Zero marks the rest position as unset, so it is captured on the first Init only.
            if (defultFishgroPos == Vector3.zero)
            {
                defultFishgroPos = transform.localPosition;
            }

            for (int i = 0; i < 5; i++)
            {
                // Binds the counters to the children 0 to 4 of Main's "ScoreBg"; txtFishScore must
                // hold at least five entries.
                txtFishScore[i] = Main.ins.transform.Find("ScoreBg").GetChild(i).GetComponentInChildren<UnityEngine.UI.Text>();
            }
        }


        private void OnTriggerEnter(Collider other)
        {
            Debug.Log("FishgordTrigger !!! ");

            if (other.tag == "gofishing_fish")
            {
                Debug.Log("FishgordTrigger !!! gofishing_fish ");
                // Always reels up at 300, whatever the current speed.
                this.MoveSpeed = -300;
                Fish fish = other.GetComponent<Fish>();

                // Disabling both colliders stops more triggers while the hook reels in.
                this.GetComponent<BoxCollider>().enabled = false;
                other.GetComponent<BoxCollider>().enabled = false;

                // Turns the fish 90° about Z, in the direction that depends on which way it was
                // swimming, so it hangs from the hook.
                if (fish.moveType == 0)
                {
                    fish.transform.Rotate(new Vector3(0, 0, 90), Space.World);
                }
                else
                {
                    fish.transform.Rotate(new Vector3(0, 0, -90), Space.World);
                }

                if (fish.FishType == Main.ins.answer.Fishanswer)
                {
                    score += 1;
                    BVController.UI.SetScoreText(score.ToString());

                    TreatManager.LastGameScore += 1;
                    Main.ins.audioSvc.PlayAudio(2);
                    // A new target is drawn after each correct catch; it may repeat the same type.
                    Main.ins.answer.Fishanswer = UnityEngine.Random.Range(0, 5);
                    Main.ins.answer.sum -= 1;
                    // With sum 3, the third correct catch brings sum to 0 and ends the round.
                    if (Main.ins.answer.sum <= 0)
                    {
                        goal += score;
                        BVController.UI.SetScoreText(score.ToString());
                        Main.ins.StartGame(false);
                        Main.ins.goStart.SetActive(true);
                        Main.ins.goBtnNext.SetActive(true);

                        // The hook snaps back at once and its collider is re-enabled, unlike the
                        // normal end of a cast in LockFishgrodPos.
                        this.transform.localPosition = defultFishgroPos;
                        this.MoveSpeed = 300;
                        player.isPlayerMove = false;
                        this.transform.GetComponent<BoxCollider>().enabled = true;
                        Destroy(other.gameObject);
                        // Past level 15 the game-over panel opens instead of only offering the
                        // next round.
                        if (Main.ins.answer.Level > 15)
                        {
                            BVController.UI.OpenGameoverPanel("游戏结束");
                        }
                    }
                }
                else
                {
                    Main.ins.audioSvc.PlayAudio(3);
                }

                // Every case makes the same call, so every catch is counted, matching or not.
                switch (fish.FishType)
                {
                    case 0:
                        {
                            AddFishNum(fish.FishType, fish.score);
                        }
                        break;
                    case 1:
                        {
                            AddFishNum(fish.FishType, fish.score);
                        }
                        break;
                    case 2:
                        {
                            AddFishNum(fish.FishType, fish.score);
                        }
                        break;
                    case 3:
                        {
                            AddFishNum(fish.FishType, fish.score);
                        }
                        break;
                    case 4:
                        {
                            AddFishNum(fish.FishType, fish.score);
                        }
                        break;
                }


                other.GetComponent<Fish>().isFishing = false;
                // Parenting the fish to the hook makes it travel up with the hook.
                other.transform.SetParent(this.transform);
                other.transform.localPosition = Vector2.zero;

                goFish = other.gameObject;
            }
            else if (other.tag == "gofishing_wall")
            {
                Debug.Log("FishgordTrigger !!! gofishing_wall ");
                // Reversal flips the sign, so a hook going down at 300 returns up at -300.
                this.MoveSpeed = -this.MoveSpeed;
            }
        }

        public void FishGordMove() {
            this.transform.Translate(
                                    Vector3.down * MoveSpeed * Time.deltaTime,
                                    Space.World
                                );

            // Checked right after each step, so the cast ends in the same frame the hook passes
            // its rest height.
            LockFishgrodPos();
       
        }

        public void LockFishgrodPos() {
            // The hook went above where it started, so the cast is over.
            if (this.transform.localPosition.y > defultFishgroPos.y)
            {
                player.isPlayerMove = true;
                this.transform.localPosition = defultFishgroPos;
                this.MoveSpeed = 300;
                // The collider stays off until Player's next Attack.
                this.transform.GetComponent<BoxCollider>().enabled = false;

                if (goFish != null)
                    Destroy(goFish);

                goFish = null;
            }
        }

        IEnumerator Des(GameObject go) {
            yield return new WaitForSeconds(0.3f);
            GameObject.Destroy(go);
        }

        void AddFishNum(int id,int score) {
            num[id]++;
            // Shows score and count, for example "= 20 X 2" after two type-2 catches.
            txtFishScore[id].text = "= "  + score + " X " + num[id];
        }
    }
}
