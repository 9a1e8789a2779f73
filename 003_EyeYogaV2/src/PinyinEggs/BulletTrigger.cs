/*
 * Handles a bullet hitting something, and picks the action by the other collider's tag. A pinyin
 * egg that matches RotateBattery's answer adds score and refreshes the score text. It then either
 * ends the level, when the answer is w, ong or ying, or grants one more bullet and a new tip. A
 * wrong egg plays the error sound and refreshes the timer display. A shell blacks out the screen,
 * a clock adds 2 to the round timer, and each hit destroys both the bullet and the object it hit.
 */
using EyeYogaV2.Engine;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.U2D;
using UnityEngine.UI;
using Random = System.Random;

namespace PinyinEggs
{
    public class BulletTrigger : MonoBehaviour
    {
        private SpriteAtlas spriteAtlas;
        public void Awake()
        {
            spriteAtlas = BundleUnit.LoadBundle<SpriteAtlas>("Assets/Res/Atlas/Scenes_sjcj_pinyincaidan.spriteatlas");
        }
        public void OnTriggerEnter(Collider collider)
        {
            Debug.Log("BulletTrigger !!!");


            switch (collider.tag)
            {
                
                case "dacaidan_pinyin":
                    // Unity defers Destroy until the end of the frame, so the egg's PinYin
                    // component can still be read just below.
                    Del(collider);
                    //检查是否正确
                    if (collider.GetComponent<PinYin>().PinyinType.ToString() == GameRoot.ins.rotateBattery.answer)
                    {
                        // Score grows by 10 per correct hit while Score_ counts hits, and the
                        // shown text uses Score_; three correct eggs give a Score of 30 and a
                        // display of 3.
                        GameRoot.ins.Score += 10;
                        GameRoot.ins.Score_ += 1;
                        GameRoot.ins.PlaySound(true);
                        BVController.UI.SetScoreText(GameRoot.ins.Score_.ToString());

                        // Each of the answers w, ong and ying ends the level through Next and
                        // passes audio bn_Audiolevel1, 2 or 3 to WaitPlayAudio with a 2-second
                        // argument.
                        if (GameRoot.ins.rotateBattery.answer == pinyinType.w.ToString())
                        {
                            Next();
                            GameRoot.ins.WaitPlayAudio(GameRoot.ins.audioBattery.uiClickAudio, GameRoot.bn_Audiolevel1, 2f);
                        }
                        else if (GameRoot.ins.rotateBattery.answer == pinyinType.ong.ToString())
                        {
                            Next();
                            GameRoot.ins.WaitPlayAudio(GameRoot.ins.audioBattery.uiClickAudio, GameRoot.bn_Audiolevel2, 2f);
                        }
                        else if (GameRoot.ins.rotateBattery.answer == pinyinType.ying.ToString())
                        {
                            Next();
                            GameRoot.ins.WaitPlayAudio(GameRoot.ins.audioBattery.uiClickAudio, GameRoot.bn_Audiolevel3, 2f);
                        }
                        else
                        {
                            GameRoot.ins.rotateBattery.BulletNum += 1;
                            //更新子弹数量
                            GameRoot.ins.rotateBattery.UpdateBullet();
                            GameRoot.ins.rotateBattery.UpdateTipsPinyin();

                            GameRoot.ins.UIClickAudio(GameRoot.bn_Zhengque);
                        }
                    }
                    else
                    {
                        GameRoot.ins.PlaySound(false);
                        GameRoot.ins.rotateBattery.UpdateTimers();
                        GameRoot.ins.UIClickAudio(GameRoot.bn_Cuowu);
                    }

                    // The total is copied after every egg hit, right or wrong, so TreatManager
                    // always holds the latest score.
                    TreatManager.LastGameScore = GameRoot.ins.Score;
                    break;
                case "dacaidan_shell":
                    Del(collider);
                    GameRoot.ins.imgBlackBG.color = new Color(0, 0, 0, 1);
                    // The coroutine runs on GameRoot rather than on this object, because this
                    // object is being destroyed and a coroutine on it would stop with it.
                    GameRoot.ins.StartCoroutine(GameRoot.ins.IEBlackBG(2));
                    break;
                case "dacaidan_clock":
                    Del(collider);
                    GameRoot.ins.rotateBattery.timer += 2;
                    GameRoot.ins.rotateBattery.UpdateTimers();
                    break;
            }
        }
        void Del(Collider collider)
        {
            Destroy(transform.gameObject);
            Destroy(collider.gameObject);
        }
        /// <summary>
        /// Stops spawning, since BornPrefabs only spawns while isStart is true. It also shows the
        /// level-speech object, moves the battery's parent back to (0, -600, 1.4), plays the pass
        /// sound and hides the tip until the next level.
        /// </summary>
        void Next()
        {
            GameRoot.ins.rotateBattery.levelSpeek.SetActive(true);
            GameRoot.ins.rotateBattery.isStart = false;
            //恢复坐标
            GameRoot.ins.rotateBattery.transform.parent.localPosition = new Vector3(0, -600, 1.4f);
            GameRoot.ins.SurroundAudio(GameRoot.bn_AudiGuoguan);

            //下一关先隐藏提示语
            GameRoot.ins.rotateBattery.imgTipsPinyin.SetActive(false);
        }
    }
}
