using System;
using System.Collections.Generic;
using System.Linq;
using EyeYogaV2.Engine;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Program.Tests
{
    public partial class Games005RootTests
    {
        /// <summary>The balls of the ZuMa chain, from the start hole to the tail.</summary>
        private static List<ZuMaBall> Chain(GameObject main)
        {
            List<ZuMaBall> balls = main.GetComponentsInChildren<ZuMaBall>().ToList();
            return balls.OrderBy(b => b.progress).ToList();
        }

        /// <summary>The run of one colour a shot of that colour makes when it is inserted after the ball.</summary>
        private static int RunAfter(ZuMaBall ball, ZuMaBallType type)
        {
            int run = 1;
            for (ZuMaBall b = ball; b != null && b.zuMaBallType == type; b = b.Pre) run++;
            for (ZuMaBall b = ball.Next; b != null && b.zuMaBallType == type; b = b.Next) run++;
            return run;
        }

        /// <summary>
        /// Waits for a ball that fits (for the shooter's next colour) to come to where a straight shot
        /// up meets it and fires. Returns the ball and the one after it, the run the shot makes, and how
        /// many of the balls on the track before the shot left it (new balls keep rolling out of the
        /// start hole).
        /// </summary>
        private static (ZuMaBall ball, ZuMaBall next, int run, int removed) Shoot(GameObject main, Func<ZuMaBall, ZuMaBallType, bool> fits)
        {
            ZuMaBallType next = (ZuMaBallType)Enum.Parse(typeof(ZuMaBallType), ZuMaShootBallManager.Instance.nextBallRenderer.sprite.name);
            ZuMaBall target = null;
            // The chain moves 1.2 units a second and the shot 10 from 6 units below, so the shot leads by 0.75.
            Assert.True(Host.RunUntil(() => (target = Chain(main).FirstOrDefault(b => fits(b, next) && Mathf.Abs(b.transform.position.x + 0.75f) < 0.05f)) != null));
            List<ZuMaBall> before = Chain(main).Where(b => b.progress > 2).ToList();
            (ZuMaBall ball, ZuMaBall next, int run) shot = (target, target.Next, RunAfter(target, next));
            MouseAt(new Vector3(0, 3, 0));
            Host.PressKey(KeyCode.Mouse0);
            Assert.True(Host.RunUntil(() => ZuMaShootBallManager.Instance.shootBallList.Count == 0, 2f));
            Host.Step(0.02f);
            return (shot.ball, shot.next, shot.run, before.Count(b => !b.gameObject.activeSelf || b.progress < 2));
        }

        [Fact]
        public void ZuMa()
        {
            GameObject main = Play("zuma", 3);
            Assert.Equal("1", OverlayLevel);
            // A shot that makes a run of three or more of its colour takes the run (the shot too) off the chain.
            var shot = Shoot(main, (b, next) => RunAfter(b, next) >= 3);
            Assert.Equal(shot.run - 1, shot.removed);
            // A shot of a colour its neighbours don't have just joins the chain after the ball it hits.
            shot = Shoot(main, (b, next) => RunAfter(b, next) == 1 && b.Next != null);
            Assert.Equal(0, shot.removed);
            Assert.Same(shot.next, shot.ball.Next.Next);
            // The path is long enough to play on: 10 s later the chain is still short of its end.
            Host.Run(10f);
            Assert.False(GameOver);
            // ZuMa keeps no score; the chain's tail reaching the end of the path loses.
            Assert.True(Host.RunUntil(() => GameOver, 30f));
            Assert.Equal(0, Score);
        }

        [Fact]
        public void Tank()
        {
            GameObject main = Play("tank", 4);
            TankAI[] enemies = Get<TankAI[]>(main.GetComponentInChildren<TankLevelManager>(), "aiTanks");
            Func<GameObject> aiBullet = () => Host.RunUntil(() => GameObject.Find("aiBullet") != null, 3f) ? GameObject.Find("aiBullet") : null;
            // The computer tanks fire on their own; their bullets don't harm their side.
            Touch(enemies[1], "OnCollisionEnter", aiBullet());
            Host.Step(0.02f);
            Assert.True(enemies[1] != null);
            // Space fires the player's bullet; it destroys a computer tank for a point.
            Host.PressKey(KeyCode.Space);
            GameObject bullet = GameObject.Find("Bullet");
            Touch(enemies[0], "OnCollisionEnter", bullet);
            Assert.Equal(1, Score);
            Assert.Equal("1", Overlay);
            // The last computer tank gone wins the level.
            Touch(enemies[1], "OnCollisionEnter", bullet);
            Assert.True(Host.RunUntil(() => LevelDone, 2f));
            NextLevel();
            Host.Step(0.02f);
            Assert.Equal("2", OverlayLevel);
            // The fire button shoots from the new level's tank; a computer bullet on it loses.
            Assert.True(Host.Click(GameObject.Find("FireBtn")));
            Assert.NotNull(GameObject.Find("Bullet"));
            Touch(main.GetComponentInChildren<TankLevelManager>().playerTank, "OnCollisionEnter", aiBullet());
            Assert.True(Host.RunUntil(() => GameOver, 2f));
            Assert.Equal(2, Score);
        }

        /// <summary>Holds the mouse button for the frames that charge a jump of the distance (3 units a second).</summary>
        private static void Charge(float distance)
        {
            Host.KeyDown(KeyCode.Mouse0);
            Host.Run(Mathf.Round(distance / 3f / 0.02f) * 0.02f - 0.01f);
            Host.KeyUp(KeyCode.Mouse0);
            Host.Run(0.6f);
        }

        [Fact]
        public void Tiaoyitiao()
        {
            GameObject main = Play("tiaoyitiao", 2);
            Tiaoyitiao_Player player = main.GetComponentInChildren<Tiaoyitiao_Player>();
            Func<float> gap = () => Vector3.Dot(Get<Transform>(player, "nextBox").position - player.transform.position, Get<Vector3>(player, "direction"));
            // A jump as long as the gap lands on the next box: one point, and a new box ahead.
            Charge(gap());
            Assert.Equal(1, Score);
            Assert.Equal("1", Overlay);
            // A short hop stays on the box: nothing changes.
            Charge(0.2f);
            Assert.Equal(1, Score);
            Assert.False(GameOver);
            // A jump past the next box falls: the game ends.
            Charge(gap() + 1.5f);
            Assert.True(GameOver);
            Assert.Equal("您输了", player.floatWin.Message.text);
            Assert.Equal(1, Score);
        }

        /// <summary>
        /// Picks a free tile on the board (not in the tray) and waits for its flight: toward a triple
        /// (the type the tray holds most of, then the one most free), or away from it (the type the
        /// tray holds least of).
        /// </summary>
        private static void Pick(XLGXMap map, bool triple)
        {
            List<XlgxType> tray = map.targetList.Select(t => t.GetComponent<XLGXItem>().itemType).ToList();
            XLGXItem[] free = map.GetComponentsInChildren<XLGXItem>().Where(i => Get<bool>(i, "isCanClick") && !map.targetList.Contains(i.gameObject)).ToArray();
            XLGXItem pick = free.OrderBy(i => (triple ? -1 : 1) * tray.Count(t => t == i.itemType) * 100 - free.Count(f => f.itemType == i.itemType)).First();
            Assert.True(Host.Click(pick.gameObject));
            // The flight takes 0.3 s; a triple then shrinks away in 0.2 s.
            Host.Run(0.6f);
        }

        [Fact]
        public void Xlgx()
        {
            GameObject main = Play("xlgx", 3);
            XLGXMap map = XLGXMap.Ins;
            Assert.Equal("1", OverlayLevel);
            int tiles = map.GetComponentsInChildren<XLGXItem>().Length;
            // A covered tile can't be picked; free tiles of one type fill the tray until three clear.
            XLGXItem covered = map.GetComponentsInChildren<XLGXItem>().First(i => !Get<bool>(i, "isCanClick"));
            Host.Click(covered.gameObject);
            Host.Run(0.4f);
            Assert.Empty(map.targetList);
            for (int i = 0; i < 5 && map.GetComponentsInChildren<XLGXItem>().Length == tiles; i++)
            {
                Pick(map, true);
            }
            Assert.Equal(tiles - 3, map.GetComponentsInChildren<XLGXItem>().Length);
            // Tiles of different types fill the tray: the sixth loses.
            for (int i = 0; i < 20 && !GameOver; i++)
            {
                Pick(map, false);
            }
            Assert.True(GameOver);
            Assert.Equal(6, map.targetList.Count);
        }

        [Fact]
        public void Zfj()
        {
            GameObject main = Play("zfj", 4);
            ZFJManager game = ZFJManager.Ins;
            Assert.Equal(2, game.poolTrans.childCount);
            // The player's plane fires bursts on its own; three of its bullets bring a computer plane down for 10.
            Assert.True(Host.RunUntil(() => main.transform.Find("Canvas/Bullets").childCount > 0, 3f));
            GameObject bullet = main.transform.Find("Canvas/Bullets").GetChild(0).gameObject;
            ZFJPlayer enemy = game.poolTrans.GetChild(0).GetComponent<ZFJPlayer>();
            GameObject aiBullet = Object.Instantiate(enemy.bulletPrefab);
            aiBullet.name = enemy.bulletName;
            for (int i = 0; i < 3; i++)
            {
                Touch(enemy, "OnTriggerEnter2D", bullet);
            }
            Assert.Equal(10, Score);
            Assert.Equal("10", Overlay);
            Host.Step(0.02f);
            Assert.Equal(2, game.poolTrans.childCount);
            // The computer's bullets take the player's five lives; then the game ends.
            for (int i = 0; i < 5; i++)
            {
                Assert.False(GameOver);
                Touch(game.player, "OnTriggerEnter2D", aiBullet);
            }
            Assert.True(GameOver);
            Assert.Contains("本次分数：10", game.gameContextText.text);
        }

        /// <summary>Selects the cell, presses the mouse on it, moves it over the target and lets go.</summary>
        private static void DragTo(Transform cell, Transform target)
        {
            Assert.True(Host.Click(cell.gameObject));
            MouseAt(cell.position);
            Host.KeyDown(KeyCode.Mouse0);
            Host.Step(0.02f);
            MouseAt(target.position);
            Host.Step(0.02f);
            Host.KeyUp(KeyCode.Mouse0);
            Host.Step(0.02f);
        }

        [Fact]
        public void ZhaoLvYuan()
        {
            GameObject main = Play("zhaolvyuan", 2);
            ZhaoLvYuan game = global::ZhaoLvYuan.Ins;
            Host.Run(1f);
            Transform zone = main.transform.Find("Canvas/Droppable");
            Func<Transform, bool> shows = c => c.GetChild(1).GetComponent<Image>().sprite == game.targetImage.sprite;
            List<Transform> cells = game.tableTrans.Cast<Transform>().Where(c => c.gameObject.activeSelf).ToList();
            Assert.Equal(9, cells.Count);
            // A cell without the target picture goes back to its place.
            Transform wrong = cells.First(c => !shows(c));
            Vector2 place = wrong.position;
            DragTo(wrong, zone);
            Assert.Equal(place, (Vector2)wrong.position);
            // Three cells with it on the zone finish the 3x3 grid; the next level is 4x4.
            foreach (Transform cell in cells.Where(shows).Take(3))
            {
                Assert.False(LevelDone);
                DragTo(cell, zone);
            }
            Assert.True(Host.RunUntil(() => LevelDone, 1f));
            NextLevel();
            Assert.Equal(16, game.tableTrans.Cast<Transform>().Count(c => c.gameObject.activeSelf));
            // The clock running out loses; this game keeps no score.
            Assert.True(Host.RunUntil(() => GameOver, 45f, 0.5f));
            Assert.Equal(0, Score);
        }

        [Fact]
        public void YouYouPingTu()
        {
            GameObject main = Play("youyoupingtu", 0);
            YouYouPingTu game = main.GetComponent<YouYouPingTu>();
            Transform table = game.tableTrans[0];
            Func<int, string> shown = i => table.GetChild(i).GetComponent<Image>().sprite.name;
            // The 2x2 picture is shown for 10 s, then shuffled; the clock starts then.
            Host.Run(30.5f);
            Assert.Equal("20", BVController.UI.TimeText.transform.GetChild(1).GetComponent<Text>().text);
            // Diagonal tiles don't swap.
            string[] before = Enumerable.Range(0, 4).Select(shown).ToArray();
            Host.Click(table.GetChild(0).gameObject);
            Host.Click(table.GetChild(3).gameObject);
            Assert.Equal(before, Enumerable.Range(0, 4).Select(shown));
            // Neighbours swap: the tiles go round the ring 0-1-3-2 into their order.
            int[] ring = { 0, 1, 3, 2 };
            for (int p = 0; p < 4; p++)
            {
                for (int q = Array.FindIndex(ring, i => shown(i) == game.spriteNameArr[ring[p]]); q > p; q--)
                {
                    Host.Click(table.GetChild(ring[q]).gameObject);
                    Host.Click(table.GetChild(ring[q - 1]).gameObject);
                }
            }
            // Solved: 2 s later the level ends with level*60+100 less the seconds played (23).
            Host.Run(2.1f);
            Assert.True(LevelDone);
            Assert.Equal(137, Score);
            NextLevel();
            Assert.True(game.tableTrans[1].gameObject.activeSelf);
        }

        [Fact]
        public void YouYouPingTuLeftInOrder()
        {
            // A picture the shuffle leaves in order is won by the first tap; the next level's first
            // tap then only selects its tile.
            YouYouPingTu game = Play("youyoupingtu", 0, 10).GetComponent<YouYouPingTu>();
            Host.Run(10.5f);
            Host.Click(game.tableTrans[0].GetChild(0).gameObject);
            Host.Run(2.1f);
            NextLevel();
            Host.Run(10.5f);
            Host.Click(game.tableTrans[1].GetChild(1).gameObject);
            Assert.True(game.selectImgArr[1].gameObject.activeInHierarchy);
            Assert.StartsWith("3x3", game.tableTrans[1].GetChild(1).GetComponent<Image>().sprite.name);
        }

        [Fact]
        public void ShuZiJieLong()
        {
            GameObject main = Play("shuzijielong", 3);
            ShuZiJieLongManager game = ShuZiJieLongManager.Ins;
            Func<int, GameObject> tile = n => game.tableNumsList.First(t => t.name == "piece" + n).gameObject;
            // Level 1 is 1, 2, ... 14 with 1 and 2 in place: the next number scores 100, another costs 60.
            Host.Click(tile(3));
            Assert.Equal(100, Score);
            Host.Click(tile(5));
            Assert.Equal(40, Score);
            Assert.Equal("40", Overlay);
            for (int n = 4; n <= 14; n++)
            {
                Host.Click(tile(n));
            }
            Assert.Equal(1140, Score);
            Assert.True(LevelDone);
            Assert.True(game.GameOverBtns[0].activeSelf);
            Assert.False(game.GameOverBtns[1].activeSelf);
            // Level 2 counts in twos; the minute running out loses, with the local panel's retry button.
            NextLevel();
            Assert.Equal("piece4", game.selectNumsList[1].name);
            Host.Run(61f, 0.25f);
            Assert.True(GameOver);
            Assert.True(game.GameOverBtns[1].activeSelf);
            Assert.False(game.GameOverBtns[0].activeSelf);
        }

        [Fact]
        public void Tangram()
        {
            GameObject main = Play("tangram", 1);
            Transform level = main.transform.Find("Canvas/Level1");
            Func<string, int, GameObject> part = (kind, i) => level.Find(kind + "s/" + kind + i).gameObject;
            Action<int, int> drag = (piece, outline) => Host.DragFromTo(part("Piece", piece), Host.ScreenPointOf(part("Piece", piece)), Host.ScreenPointOf(part("Outline", outline)));
            // A piece dropped on another's outline goes back.
            Vector3 start = part("Piece", 0).transform.position;
            drag(0, 1);
            Assert.Equal(start, part("Piece", 0).transform.position);
            // The seven on their own outlines win: one point per full 30 s left, plus one.
            for (int i = 0; i < 7; i++)
            {
                drag(i, i);
            }
            Assert.True(LevelDone);
            Assert.Equal(4, Score);
            Assert.Contains("分数:4 最高分:4", BVController.UI.levelCompletePanel.GetComponentsInChildren<Text>().Select(t => t.text).First(t => t.Contains("分数")));
            NextLevel();
            Assert.Equal("2", OverlayLevel);
            // Level 2's 90 s run out: the game ends.
            Host.Run(91f, 0.5f);
            Assert.True(GameOver);
            Assert.Equal(4, Score);
        }

        /// <summary>Waits for the brush to be done and an item of the kind (a germ or a bubble) to show, and taps it.</summary>
        private static void Tap(YCBWZGameManager game, bool germ)
        {
            YCBWZGameItem item = null;
            Assert.True(Host.RunUntil(() => !game.yaShuaTrans.gameObject.activeSelf
                && (item = game.parentTrans.GetComponentsInChildren<YCBWZGameItem>().FirstOrDefault(i => i.score > 0 == germ)) != null));
            Assert.True(Host.Click(item.gameObject));
        }

        [Fact]
        public void Ycbwz()
        {
            GameObject main = Play("ycbwz", 1);
            YCBWZGameManager game = main.GetComponent<YCBWZGameManager>();
            // A germ scores its point, a bubble takes one off; the brush locks taps while it scrubs.
            Tap(game, true);
            Assert.Equal(1, Score);
            Assert.True(game.yaShuaTrans.gameObject.activeSelf);
            Tap(game, false);
            Assert.Equal(0, Score);
            Assert.Equal("0", Overlay);
            // Level 1's 90 s run out short of its target of 30: the game ends.
            Host.Run(90f, 0.5f);
            Assert.True(GameOver);
            Assert.Equal("你的得分：0分\n目标分数：30分", game.gameContextText.text);
        }

        [Fact]
        public void PrismTraining()
        {
            GameObject main = Play("prismtraining", 1);
            PrismTrainingGameManager game = main.GetComponent<PrismTrainingGameManager>();
            Text level = Get<Text>(game, "currentPrismText");
            Image image = Get<Image>(game, "steroImage");
            Button confirm = Get<Button>(game, "confirmBtn");
            Assert.Equal("当前训练等级：2", level.text);
            // Fused and confirmed at once: after a 10 s pause the next round is two prism steps up,
            // with the next picture (the last of the three too).
            for (int round = 1; round <= 2; round++)
            {
                Host.Click(confirm);
                Host.Run(10.1f);
                Assert.Equal("当前训练等级：" + (2 + 2 * round), level.text);
                Assert.Equal("prism" + round, image.sprite.name);
            }
            // No answer for 15 s: two steps down.
            Host.Run(15f);
            Assert.Equal("当前训练等级：4", level.text);
            // The session's 180 s end it with the highest prism reached; no score is kept.
            Host.Run(150f, 0.5f);
            Assert.True(GameOver);
            Assert.Contains("能达到的最大棱镜度：6", Get<Text>(game, "resultContext").text);
            Assert.Equal(0, Score);
        }

        /// <summary>Answers a training game's arrow question: the button of the shown direction (angle 0, 90, 180, 270 or index 0..3), or the next one round.</summary>
        private static void Answer(GameObject main, float direction, bool right)
        {
            string[] names = { "up", "left", "down", "right" };
            int index = (int)(direction >= 4 ? direction / 90 : direction);
            Assert.True(Host.Click(main.transform.Find("Canvas/Arrows/" + names[right ? index : (index + 1) % 4]).gameObject));
        }

        [Fact]
        public void RedGreenFlicker()
        {
            GameObject main = Play("redgreenflicker", 0);
            RedGreenFlickerGameManager game = main.GetComponent<RedGreenFlickerGameManager>();
            Text level = Get<Text>(game, "levelText");
            Action<bool> answer = right => Answer(main, Get<float>(game, "direction"), right);
            // The colour dropdown's second mode starts the circle red.
            Assert.True(Host.Choose(main.transform.Find("Canvas/Dropdown").gameObject, 1));
            Assert.Equal(Color.red, Get<Image>(game, "circularImage").color);
            // Three right in a row make the landmark fainter; wrong answers between right ones don't
            // add up, three wrong in a row make it brighter.
            for (int i = 0; i < 3; i++) answer(true);
            Assert.Equal("亮度：4级", level.text);
            foreach (bool right in new[] { false, true, false, true, false }) answer(right);
            Assert.Equal("亮度：4级", level.text);
            for (int i = 0; i < 3; i++) answer(false);
            Assert.Equal("亮度：5级", level.text);
            // The 180 s session ends with the accuracy and the level reached; no score is kept.
            Host.Run(180f, 0.5f);
            Assert.True(GameOver);
            Assert.Contains("总正确率：45.5%", Get<Text>(game, "resultContext").text);
            Assert.Contains("结束5级", Get<Text>(game, "resultContext").text);
            Assert.Equal(0, Score);
        }

        [Fact]
        public void RedGreenScanning()
        {
            GameObject main = Play("redgreenscanning", 0);
            RedGreenScanningGameManager game = main.GetComponent<RedGreenScanningGameManager>();
            Func<int> targets = () => Get<GameObject[]>(game, "items").Count(i => i.transform.GetChild(0).GetComponent<Image>().sprite == Get<Image[]>(game, "targetImages")[0].sprite);
            Action<int> tap = n => { for (int i = 0; i < n; i++) Host.Click(main.transform.Find("Canvas/Confirm").gameObject); };
            // A red round: one tap for each tile with the target symbol within 10 s is right.
            tap(targets());
            Host.Run(10.1f);
            Assert.Equal("红色正确率：100%", Get<Text>(game, "redAccuracyText").text);
            // After 3 s a green round: one tap too many is wrong.
            Host.Run(3f);
            tap(targets() + 1);
            Host.Run(10.1f);
            Assert.Equal("绿色正确率：0%", Get<Text>(game, "greenAccuracyText").text);
            // The 180 s session ends with the accuracy per eye (red right, green left); no score is kept.
            Host.Run(160f, 0.5f);
            Assert.True(GameOver);
            string result = Get<Text>(game, "resultContext").text;
            Assert.Contains("右眼：" + Mathf.CeilToInt(100f / Get<int>(game, "redTrainCount")) + "%", result);
            Assert.Contains("左眼：0%", result);
            Assert.Equal(0, Score);
        }

        [Fact]
        public void StaticFusionImage()
        {
            GameObject main = Play("staticfusionimage", 1);
            StaticFusionImageGameManager game = main.GetComponent<StaticFusionImageGameManager>();
            Text level = Get<Text>(game, "levelText");
            Func<string> picture = () => Get<JALLERO.Stero.SteroUI>(game, "streoImage").GetComponent<Image>().sprite.name;
            Action<bool> answer = right => Answer(main, Get<float>(game, "direction"), right);
            // Train type 外展 (the dropdown's second option): the offsets turn negative. Level 10: the
            // arrows sit 190 apart, the one to name 10 more.
            Assert.True(Host.Choose(main.transform.Find("Canvas/Dropdown").gameObject, 1));
            float[] offsets = Get<JALLERO.Stero.SteroUI[]>(game, "steroArrows").Select(a => a.offset).ToArray();
            Assert.Equal(new[] { -200f, -190f, -190f, -190f }, offsets.OrderBy(o => o));
            Assert.Equal(-200f, offsets[(int)Get<float>(game, "direction")]);
            // Right: after 10 s two levels up and the next picture.
            answer(true);
            Host.Run(10.1f);
            Assert.Equal("当前等级：12", level.text);
            Assert.Equal("fusion1", picture());
            // Two wrong in a row: a level down and the next picture (the last of the three).
            answer(false);
            answer(false);
            Assert.Equal("当前等级：11", level.text);
            Assert.Equal("fusion2", picture());
            // Right after an error: one level up; the pictures start again.
            answer(true);
            Host.Run(10.1f);
            Assert.Equal("当前等级：12", level.text);
            Assert.Equal("fusion0", picture());
            // No answer in 15 s: a level down (to 10 at least). The 180 s session ends with the accuracy and
            // levels; no score.
            Host.Run(15f);
            Assert.Equal("当前等级：11", level.text);
            Host.Run(150f, 0.5f);
            Assert.True(GameOver);
            Assert.Contains("总正确率：50% \n 当前棱镜度：10 \n最大棱镜度：12", Get<Text>(game, "resultContext").text);
            Assert.Equal(0, Score);
        }

        /// <summary>Both accommodation drills (plain and on red light) run one lens-flipper rule.</summary>
        [Theory]
        [InlineData("regulatorytraining", 3)]
        [InlineData("redlightadjustment", 4)]
        public void Accommodation(string scene, int stage)
        {
            GameObject main = Play(scene, stage);
            MonoBehaviour game = main.GetComponents<MonoBehaviour>().First(m => m is RegulatoryTrainingManager || m is RedLightAdjustmentGameManager);
            // Sizes show as index × 0.1 (a float, so 4.7 may print as 4.7000003).
            Func<string, string> text = field => Get<Text>(game, field).text;
            Func<string, string> size = field => float.Parse(text(field).Substring(4)).ToString("0.0");
            Action<bool> answer = right => Answer(main, Get<float>(game, "direction"), right);
            Assert.Equal("4.7", size("justMarkText"));
            // A wrong answer on the plus lens shows a larger E (one size step) and keeps the lens.
            answer(false);
            Assert.Equal("4.6", size("justMarkText"));
            // Right answers swap lenses; the fifth quick one in a row on a lens shows a smaller E.
            for (int i = 0; i < 10; i++) answer(true);
            Assert.Equal("4.7", size("justMarkText"));
            Assert.Equal("4.8", size("negativeMarkText"));
            // The minus E at its smallest: the next right plus answer takes the minus lens 0.5 D on, at size 4.5.
            answer(true);
            Assert.Equal("负镜片：-1.00D", text("negativeDegreeText"));
            Assert.Equal("4.5", size("negativeMarkText"));
            // No answer in 5 s: a larger E.
            Host.Run(5.1f);
            Assert.Equal("4.4", size("negativeMarkText"));
            // The 180 s session ends with the accuracy (11 of 12) and each lens's average time and E
            // (plus: 4.7 once, 4.6 five times, 4.7 once; minus: 4.7 five times); no score is kept.
            Host.Run(200f, 0.5f);
            Assert.True(GameOver);
            Assert.Contains("总正确率：91.7%", text("resultContext"));
            Assert.Contains("+0.50D:0s 视标:4.6/-0.50D:0s 视标:4.7", text("resultContext"));
            Assert.Equal(0, Score);
        }

        [Fact]
        public void ZouGangSi()
        {
            GameObject main = Play("zougangsi", 2);
            ZouGangSiPlayer walker = main.GetComponentInChildren<ZouGangSiPlayer>();
            Func<float> tilt = () => Mathf.DeltaAngle(0, walker.transform.localEulerAngles.z);
            // Leaning against the tilt with the arrow keys keeps the walker up: a point for each unit walked.
            KeyCode held = KeyCode.None;
            for (int i = 0; i < 200; i++)
            {
                KeyCode lean = tilt() > 0 ? KeyCode.LeftArrow : KeyCode.RightArrow;
                if (lean != held)
                {
                    Host.KeyUp(held);
                    Host.KeyDown(held = lean);
                }
                Host.Step(0.02f);
            }
            Host.KeyUp(held);
            Assert.False(GameOver);
            int walked = Mathf.FloorToInt(walker.transform.position.z);
            Assert.InRange(Score, walked - 1, walked);
            Assert.True(Score >= 15);
            // Leaning one way only tips the walker over: the game ends, the walker back at the start.
            Host.KeyDown(KeyCode.RightArrow);
            Assert.True(Host.RunUntil(() => GameOver, 10f));
            Assert.Equal(0f, walker.transform.position.z, 3);
        }

        /// <summary>
        /// The bubble shooter's hex grid: each cell's centre maps back to the cell, odd rows sit half
        /// a bubble to the right, and of the six neighbours those on the board are one bubble (2r) away.
        /// </summary>
        [Fact]
        public void HexGridOfTheBubbleShooter()
        {
            float r = PPLConstantData.radius;
            PPlLBRect rect = new PPlLBRect(-216, -354, 432, 708);
            for (int row = 0; row < PPLConstantData.rows; row++)
            {
                for (int col = 0; col < PPLConstantData.cols - row % 2; col++)
                {
                    Vector3 centre = PPLMisc.IndexToPosition(rect, new PPLIndex(row, col), -1);
                    PPLIndex back = PPLMisc.PositionToIndex(rect, centre + new Vector3(r * 0.4f, -r * 0.4f, 0));
                    Assert.Equal((row, col), (back.row, back.col));
                    Assert.Equal(rect.left + r + col * 2 * r + row % 2 * r, centre.x, 3);
                    PPLIndex[] near = PPLMisc.GetNeighbours(new PPLIndex(row, col)).ToArray();
                    Assert.Equal(6, near.Distinct().Count());
                    foreach (PPLIndex n in near.Where(n => n.row >= 0 && n.row < PPLConstantData.rows && n.col >= 0 && n.col < PPLConstantData.cols - n.row % 2))
                    {
                        Assert.Equal(2 * r, Vector3.Distance(centre, PPLMisc.IndexToPosition(rect, n, -1)), 2);
                    }
                }
            }
        }

        /// <summary>The ZuMa chain's run of one colour: both ways along the links from a ball, up to another colour or a gap.</summary>
        [Fact]
        public void SameColourRunsOfTheZuMaChain()
        {
            ZuMaBallType[] colours = { ZuMaBallType.Red, ZuMaBallType.Blue, ZuMaBallType.Blue, ZuMaBallType.Blue, ZuMaBallType.Red, ZuMaBallType.Red };
            ZuMaBall[] chain = colours.Select(c =>
            {
                ZuMaBall ball = new GameObject("Ball").AddComponent<ZuMaBall>();
                ball.zuMaBallType = c;
                return ball;
            }).ToArray();
            for (int i = 1; i < chain.Length; i++)
            {
                chain[i - 1].Next = chain[i];
                chain[i].Pre = chain[i - 1];
            }
            Assert.Equal(3, chain[2].SameColorCount(out List<ZuMaBall> run));
            Assert.Equal(chain.Skip(1).Take(3).OrderBy(b => b.GetInstanceID()), run.OrderBy(b => b.GetInstanceID()));
            Assert.Equal(2, chain[5].SameColorCount(out run));
            Assert.Equal(1, chain[0].SameColorCount(out run));
            // A gap (the chain split in two segments) ends the run and the segment.
            chain[2].Next = null;
            chain[3].Pre = null;
            Assert.Equal(2, chain[1].SameColorCount(out run));
            Assert.Equal(1, chain[3].SameColorCount(out run));
            Assert.Same(chain[0], chain[2].Head);
            Assert.Same(chain[2], chain[0].Tail);
            Assert.Same(chain[3], chain[5].Head);
        }
    }
}
