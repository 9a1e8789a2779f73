/*
 * Tests game fragments by building their objects by hand on the test host, driving them with sent
 * messages, skill calls and simulated time, and then checking their state. The tests that need the
 * start scene's resident objects first call StartHost, imported statically from
 * Games005FoldersTests, which restores the app's statics and steps one frame. Controllers and
 * fields are wired through static instances and public fields before the first Host.Step. Snake
 * builds the child hierarchy a RoleMotor is initialized on, and Speed reads its private move speed
 * by reflection.
 */
using System.Linq;
using EyeYogaV2.Engine;
using StandIn.Player;
using Games._131DragonAndSnake.Scripts;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using static Program.Tests.Games005FoldersTests;

namespace Program.Tests
{
    /// <summary>The 005 folders whose games are fragments: their parts as the game's objects use them.</summary>
    public class Games005FoldersPartsTests : HostTest
    {
        [Fact]
        public void BrickBongBallBlock()
        {
            StartHost();
            // All controllers share one GameObject, and the lines below reach them through their
            // static instance fields.
            GameObject game = new GameObject("Game", typeof(UIAction), typeof(BrickBong.CtrGame), typeof(BrickBong.CtrBlock), typeof(BrickBong.CtrPool), typeof(BrickBong.Player), typeof(BrickBong.CtrUI));
            BrickBong.CtrUI.instance.uiAction = game.GetComponent<UIAction>();
            // The effect checked after the hit is found by this prefab's name prefix.
            BrickBong.CtrPool.instance.pFxBallGet = Host.BuildPrefab("FxBallGet", fx => fx.AddComponent<ParticleSystem>());
            // The block's later y is checked against -4.213 to three places, not against this -4
            // exactly.
            BrickBong.Player.instance.nextPosition = new Vector3(0, -4, 0);
            GameObject sound = new GameObject("Sound");
            // The sound object stays inactive while both audio sources are assigned and is
            // activated only afterward.
            sound.SetActive(false);
            BrickBong.SoundManager sounds = sound.AddComponent<BrickBong.SoundManager>();
            sounds.activeEffect = sound.AddComponent<AudioSource>();
            sounds.activeBGM = sound.AddComponent<AudioSource>();
            sound.SetActive(true);
            BrickBong.BlockGroup group = new GameObject("Group").AddComponent<BrickBong.BlockGroup>();
            BrickBong.CtrBlock.instance.blockGroups.Add(group);
            GameObject blockObject = new GameObject("BlockBall", typeof(CircleCollider2D));
            blockObject.transform.SetParent(group.transform);
            BrickBong.BlockBall block = blockObject.AddComponent<BrickBong.BlockBall>();
            block.fxLoop = new GameObject("FxLoop", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            block.fxGet = new GameObject("FxGet", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            block.blockGroup = group;
            group.blockBases.Add(block);
            block.SetData(1);
            Host.Step(0.02f);
            // Only a ball takes the block.
            blockObject.SendMessage("OnTriggerEnter2D", new GameObject("Wall", typeof(BoxCollider2D)).GetComponent<Collider2D>());
            Assert.Single(group.blockBases);
            GameObject ball = new GameObject("Ball", typeof(CircleCollider2D));
            // The tag is the only difference from the wall's collider, and the wall left the block
            // in place.
            ball.tag = "Ball";
            blockObject.SendMessage("OnTriggerEnter2D", ball.GetComponent<Collider2D>());
            Assert.Empty(group.blockBases);
            // With its only block gone the group list is empty, and isAllClear is expected true.
            Assert.True(BrickBong.CtrBlock.instance.isAllClear);
            Assert.Contains(block, BrickBong.Player.instance.addBallBlock);
            Assert.Same(game.transform, block.transform.parent);
            Assert.False(blockObject.GetComponent<CircleCollider2D>().enabled);
            Assert.False(block.fxLoop.gameObject.activeSelf);
            // The effect is looked up now, while it is still active, before the run deactivates
            // it.
            GameObject effect = Object.FindObjectsOfType<ParticleSystem>().First(p => p.name.StartsWith("FxBallGet")).gameObject;
            // The block drops to the launcher's line; the pooled effect goes back after a second.
            Host.Run(1.1f);
            Assert.Equal(-4.213f, block.transform.position.y, 3);
            Assert.False(effect.activeSelf);
            // Spawning the same prefab again returns this very object, so the deactivated effect
            // went back to the pool and was not destroyed.
            Assert.Same(effect, BrickBong.PoolManager.Spawn(BrickBong.CtrPool.instance.pFxBallGet, Vector3.zero, Quaternion.identity));
        }

        /// <summary>
        /// The role holds a head with a nickname, bg and frame nesting, a tail and two nodes. Init
        /// gets the index, the name and the two skill numbers only after the hierarchy exists.
        /// </summary>
        private static RoleMotor Snake(int index, string name, int skill0, int skill1)
        {
            GameObject role = new GameObject("role" + index);
            GameObject head = new GameObject("head", typeof(SpriteRenderer));
            head.transform.SetParent(role.transform);
            GameObject nick = new GameObject("nickname");
            nick.transform.SetParent(head.transform);
            GameObject label = new GameObject("bg");
            label.transform.SetParent(nick.transform);
            new GameObject("frame").transform.SetParent(label.transform);
            // label's first child is the frame just added, so the Text sits under the frame.
            new GameObject("text", typeof(Text)).transform.SetParent(label.transform.GetChild(0));
            foreach (string part in new[] { "tail", "node0", "node1" })
            {
                GameObject node = new GameObject(part, typeof(SpriteRenderer));
                node.transform.SetParent(role.transform);
                // Only the tail starts active, and both nodes are created inactive.
                node.SetActive(part == "tail");
            }
            RoleMotor motor = role.AddComponent<RoleMotor>();
            motor.Init(index, name, skill0, skill1);
            return motor;
        }

        /// <summary>
        /// Reads the non-public currentStatus field, and it throws if the field is missing or its
        /// value is not a BaseStatus.
        /// </summary>
        private static float Speed(RoleMotor motor)
        {
            return ((BaseStatus)typeof(RoleMotor).GetField("currentStatus", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(motor)).moveSpeed;
        }

        [Fact]
        public void DragonAndSnakeSkills()
        {
            StartHost();
            SceneManager.currentSceneInfo = new SceneInfo { sceneName = "dragonandsnake" };
            SceneManager.game_root = new GameObject("dragonandsnake");
            foreach (string skill in new[] { "skill_shoe", "skill_seccotine" })
            {
                // Registers a prefab with a SpriteRenderer for each skill under its asset path,
                // for example .../dragonandsnake/skill_shoe.prefab.
                Host.RegisterPrefab("Assets/Res/Prefabs/Other/dragonandsnake/" + skill + ".prefab", go => go.AddComponent<SpriteRenderer>());
            }
            // The game object holds the snakes' list (kept inactive here: its own start builds the lobby's snakes).
            GameObject holder = new GameObject("holder");
            holder.SetActive(false);
            GameObject gameObject = new GameObject("DragonAndSnakeGame");
            gameObject.transform.SetParent(holder.transform);
            DragonAndSnakeGame.Instance = gameObject.AddComponent<DragonAndSnakeGame>();
            RoleMotor a = Snake(0, "A", 0, 4);
            RoleMotor b = Snake(1, "B", 6, 5);
            DragonAndSnakeGame.Instance.roles.Add(a);
            DragonAndSnakeGame.Instance.roles.Add(b);
            // The snakes are placed 600 apart on each axis, far beyond the range of 50, so the
            // first glue finds no target.
            a.head.position = new Vector3(-300, -300, 0);
            b.head.position = new Vector3(300, 300, 0);
            Host.Step(0.02f);
            // With no other snake within range the glue hits nobody, not the caster.
            a.skill1.Release();
            // 30 is the unbuffed speed that both snakes keep.
            Assert.Equal(30f, Speed(a));
            Assert.Equal(30f, Speed(b));
            // Shoe speeds the caster up; wine slows the nearest snake within 50; glue the nearest one.
            b.head.position = a.head.position + new Vector3(20, 0, 0);
            a.skill0.Release();
            Assert.Equal(60f, Speed(a));
            b.skill1.Release();
            // a reads 15 after b's second skill, down from the 60 set by the shoe.
            Assert.Equal(15f, Speed(a));
            // CdRemain is set to -1 so that a second Release of a.skill1 takes effect, this time
            // with b in range.
            a.skill1.CdRemain = -1;
            a.skill1.Release();
            Assert.Equal(15f, Speed(b));
            // Buffs end after their time.
            Host.Run(5.1f);
            Assert.Equal(30f, Speed(a));
            Assert.Equal(30f, Speed(b));
        }

        [Fact]
        public void FlyPinHeadsTouching()
        {
            // The listener is added to the shared Instance and counts each GameOver message.
            int overs = 0;
            MGP_002FlyPin.Jianfengchazheng_SimpleMessageCenter.Instance.AddListener(MGP_002FlyPin.Jianfengchazheng_MsgType.GameOver, () => overs++);
            GameObject pin = new GameObject("PinHead", typeof(CircleCollider2D), typeof(MGP_002FlyPin.Jianfengchazheng_PinHead));
            // The two colliders below differ only in the name of their object, so the outcome
            // depends on that name alone.
            pin.SendMessage("OnTriggerEnter2D", new GameObject("Disc", typeof(CircleCollider2D)).GetComponent<Collider2D>());
            Assert.Equal(0, overs);
            pin.SendMessage("OnTriggerEnter2D", new GameObject("PinHead", typeof(CircleCollider2D)).GetComponent<Collider2D>());
            Assert.Equal(1, overs);
        }

        [Fact]
        public void QieShuiGuoHelpers()
        {
            // A splatter fades after its delay and is gone two seconds later.
            GameObject splatter = new GameObject("Splatter");
            // The fade changes the alpha of this child's material.
            new GameObject("Quad", typeof(MeshRenderer)).transform.SetParent(splatter.transform);
            splatter.AddComponent<QieShuiGuo.SplatterFade>().timeBeforeFadeStarts = 1;
            Host.Run(1.5f);
            float alpha = splatter.GetComponentInChildren<MeshRenderer>().material.color.a;
            // At 1.5 seconds, half a second into the fade, alpha lies strictly between fully
            // visible and gone.
            Assert.InRange(alpha, 0.01f, 0.99f);
            Host.Run(1.6f);
            // Unity's overloaded == reports a destroyed object as null, so this shows the splatter
            // is destroyed by 3.1 seconds.
            Assert.True(splatter == null);
            // An effect hides itself after its delay.
            GameObject fx = new GameObject("Fx");
            // The object is inactive while delay is set and active only afterward, so the delay is
            // already in place when the component starts.
            fx.SetActive(false);
            fx.AddComponent<QieShuiGuo.DisableGameObject>().delay = 0.5f;
            fx.SetActive(true);
            Host.Run(0.6f);
            Assert.False(fx.activeSelf);
            // The dojo background wraps both ways; the selector changes nothing in the first scene.
            QieShuiGuo.SelectDojoBackground dojo = new GameObject("Dojo").AddComponent<QieShuiGuo.SelectDojoBackground>();
            dojo.background = new GameObject("Bg", typeof(Image)).GetComponent<Image>();
            // Three placeholder sprites named dojo0, dojo1 and dojo2, and the wrap checks below
            // compare against these names.
            dojo.dojoBackgrounds = Enumerable.Range(0, 3).Select(i => (Sprite)Host.Placeholder(typeof(Sprite), "dojo" + i)).ToArray();
            Boot.Prepare("http://127.0.0.1:9/");
            // The start scene is loaded so that RunChangeNext runs in the first scene, where index
            // stays 0.
            Host.LoadScene(StartScene.Name);
            Host.Step(0.02f);
            new GameObject("Selector").AddComponent<QieShuiGuo.UIDojoSelector>().RunChangeNext();
            Assert.Equal(0, dojo.index);
            // From index 0, previous wraps to the last of three, dojo2, and next then wraps back
            // to dojo0.
            dojo.ChangeDojoBGPrevious();
            Assert.Equal("dojo2", dojo.background.sprite.name);
            dojo.ChangeDojoBGNext();
            Assert.Equal("dojo0", dojo.background.sprite.name);
        }
    }
}
