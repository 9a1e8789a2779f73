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
        /// up meets it and fires. Returns the ball, the run the shot makes, and how many of the balls
        /// on the track before the shot left it (new balls keep rolling out of the start hole).
        /// </summary>
        private static (ZuMaBall ball, int run, int removed) Shoot(GameObject main, Func<ZuMaBall, ZuMaBallType, bool> fits)
        {
            ZuMaBallType next = (ZuMaBallType)Enum.Parse(typeof(ZuMaBallType), ZuMaShootBallManager.Instance.nextBallRenderer.sprite.name);
            ZuMaBall target = null;
            // The chain moves 1.2 units a second and the shot 10 from 6 units below, so the shot leads by 0.75.
            Assert.True(Host.RunUntil(() => (target = Chain(main).FirstOrDefault(b => fits(b, next) && Mathf.Abs(b.transform.position.x + 0.75f) < 0.05f)) != null));
            List<ZuMaBall> before = Chain(main).Where(b => b.progress > 2).ToList();
            int run = RunAfter(target, next);
            MouseAt(new Vector3(0, 3, 0));
            Host.PressKey(KeyCode.Mouse0);
            Assert.True(Host.RunUntil(() => ZuMaShootBallManager.Instance.shootBallList.Count == 0, 2f));
            Host.Step(0.02f);
            return (target, run, before.Count(b => !b.gameObject.activeSelf || b.progress < 2));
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
            ZuMaBall after = null;
            shot = Shoot(main, (b, next) => RunAfter(b, next) == 1 && (after = b.Next) != null);
            Assert.Equal(0, shot.removed);
            Assert.Same(after, shot.ball.Next.Next);
            // ZuMa keeps no score; the chain's tail reaching the end of the path loses.
            Assert.True(Host.RunUntil(() => GameOver, 30f));
            Assert.Equal(0, Score);
        }

        [Fact]
        public void Tank()
        {
            GameObject main = Play("tank", 4);
            TankLevelManager level = main.GetComponentInChildren<TankLevelManager>();
            TankAI[] enemies = Get<TankAI[]>(level, "aiTanks");
            // Space fires the player's bullet; it destroys a computer tank for a point.
            Host.PressKey(KeyCode.Space);
            GameObject bullet = GameObject.Find("Bullet");
            Touch(enemies[0], "OnCollisionEnter", bullet);
            Assert.Equal(1, Score);
            Assert.Equal("1", Overlay);
            // A computer tank's bullet does not harm its own side; the last computer tank gone wins the level.
            Touch(enemies[1], "OnCollisionEnter", enemies[1].bulletPrefab);
            Assert.True(enemies[1] != null);
            Touch(enemies[1], "OnCollisionEnter", bullet);
            Assert.True(Host.RunUntil(() => LevelDone, 2f));
            NextLevel();
            Host.Step(0.02f);
            Assert.Equal("2", OverlayLevel);
            // The fire button shoots from the new level's tank; a computer bullet on it loses.
            TankController player = main.GetComponentInChildren<TankLevelManager>().playerTank;
            Assert.True(Host.Click(GameObject.Find("FireBtn")));
            Assert.NotNull(GameObject.Find("Bullet"));
            GameObject aiBullet = Object.Instantiate(player.bulletPrefab);
            aiBullet.name = "aiBullet";
            Touch(player, "OnCollisionEnter", aiBullet);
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
    }
}
