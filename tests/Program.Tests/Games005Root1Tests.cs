using System;
using System.Collections.Generic;
using System.Linq;
using EyeYogaV2.Engine;
using StandIn.Player;
using StandIn.Server;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using SceneManager = EyeYogaV2.Engine.SceneManager;

namespace Program.Tests
{
    /// <summary>The games at the root of 005, first half: each loaded by SceneManager from the scene list and its prefab.</summary>
    public class Games005Root1Tests : GameTest
    {
        /// <summary>
        /// The host's part: the start scene's resident objects (no boot), the training type with its
        /// check data already fetched, the scene list read, then the game loaded by its name as the
        /// game list loads it.
        /// </summary>
        private static GameObject Play(string scene, int stage)
        {
            // A training session long enough for any game's own end.
            return LoadGame(scene, stage, new TreatManager.AdjuectData(), 3600, 6, 2);
        }


        /// <summary>The score slot of the overlay.</summary>
        private static string Overlay
        {
            get { return BVController.UI.ScoreText.transform.GetChild(1).GetComponent<Text>().text; }
        }

        /// <summary>The time slot of the overlay (some games show other counts there).</summary>
        private static string TimeSlot
        {
            get { return BVController.UI.TimeText.transform.GetChild(1).GetComponent<Text>().text; }
        }

        private static string GuanKa
        {
            get { return BVController.UI.GuanKaText.transform.GetChild(1).GetComponent<Text>().text; }
        }

        private static string LevelTitle
        {
            get { return BVController.UI.levelCompletePanel.transform.Find("Bg/Title").GetComponent<Text>().text; }
        }

        private static bool GameOver
        {
            get { return BVController.UI.GameOverPanel.activeSelf; }
        }

        private static bool LevelDone
        {
            get { return BVController.UI.levelCompletePanel.activeSelf; }
        }

        /// <summary>The overlay's level-complete button (it runs the game's callback).</summary>
        private static void NextLevel()
        {
            Assert.True(Host.Click(BVController.UI.levelCompletePanel.transform.Find("Bg/Button").gameObject));
        }

        private static GameObject Find(GameObject main, string path)
        {
            return main.transform.Find(path).gameObject;
        }

        private static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(target);
        }

        /// <summary>A trigger or collision handler called as the physics engine would.</summary>
        internal static void Touch(Component self, string handler, GameObject other)
        {
            object arg;
            if (handler.EndsWith("2D"))
            {
                Collider2D c = other.GetComponent<Collider2D>() ?? other.AddComponent<BoxCollider2D>();
                arg = handler.StartsWith("OnTrigger") ? (object)c : Host.MakeCollision2D(c);
            }
            else
            {
                Collider c = other.GetComponent<Collider>() ?? other.AddComponent<BoxCollider>();
                arg = handler.StartsWith("OnTrigger") ? (object)c : Host.MakeCollision(c);
            }
            self.SendMessage(handler, arg);
        }

        /// <summary>A two-digit sprite number as its digit sprites show it.</summary>
        private static int Digits(Component number)
        {
            Transform t = number.transform;
            string s = t.GetChild(0).GetComponent<Image>().sprite.name;
            return int.Parse(t.GetChild(1).gameObject.activeSelf ? s + t.GetChild(1).GetComponent<Image>().sprite.name : s);
        }

        [Fact]
        public void Bigger_or_smaller()
        {
            GameObject main = Play("bidaxiao", 3);
            var game = main.GetComponent<BiDaXaioManager>();
            Func<bool> smaller = () =>
            {
                int shown = game.shuZiNum.gameObject.activeSelf ? Digits(game.shuZiNum)
                    : game.jiaHaoObj.activeSelf ? Digits(game.suanShuNum1) + Digits(game.suanShuNum2) : Digits(game.suanShuNum1) - Digits(game.suanShuNum2);
                return shown < Digits(game.targetNum);
            };
            // Right +1, wrong −1 (never below 0); a new round a second later.
            Host.Click(Find(main, smaller() ? "Canvas/Smaller" : "Canvas/Bigger"));
            Assert.Equal(1, Score);
            Host.Run(1.1f);
            Host.Click(Find(main, smaller() ? "Canvas/Bigger" : "Canvas/Smaller"));
            Assert.Equal(0, Score);
            for (int i = 0; i < 8; i++)
            {
                Host.Run(1.1f);
                Host.Click(Find(main, smaller() ? "Canvas/Smaller" : "Canvas/Bigger"));
            }
            Assert.Equal(8, Score);
            Assert.Equal("8", Overlay);
            Host.Run(1.1f);
            // Sums and differences from the fourth step on; 100 s end the game.
            Assert.True(game.suanShuObj.activeSelf);
            Host.Run(100, 0.25f);
            Assert.True(GameOver);
            Assert.Contains("本次分数：8", game.gameContextText.text);
        }

        [Fact]
        public void Discrimination()
        {
            GameObject main = Play("bianbieli", 3);
            var game = main.GetComponent<BianBieLiManager>();
            Func<List<int>> order = () =>
            {
                var nums = game.prefabParent.Cast<Transform>().Where(t => t.localScale.x > 0.99f).Select(t => int.Parse(t.name.Substring(5))).ToList();
                nums.Sort();
                if (game.prefabParent.GetChild(0).GetComponent<Image>().sprite.name == "falling") nums.Reverse();
                return nums;
            };
            Func<int, GameObject> piece = n => game.prefabParent.Find("piece" + n).gameObject;
            Assert.Equal(3, game.prefabParent.childCount);
            // The next number in order +1; another −1 (not below 0).
            List<int> nums1 = order();
            Host.Click(piece(nums1[0]));
            Host.Run(0.3f);
            Assert.Equal(1, Score);
            Host.Click(piece(nums1[2]));
            Assert.Equal(0, Score);
            Host.Click(piece(nums1[1]));
            Host.Click(piece(nums1[2]));
            Host.Run(1.2f);
            Assert.Equal(2, Score);
            Assert.Equal("2", Overlay);
            Assert.Equal(3, game.prefabParent.childCount);
            // A 60 s countdown; the end shows the score.
            Host.Run(61, 0.25f);
            Assert.True(GameOver);
            Assert.Contains("本次分数：2", game.gameContextText.text);
        }

        [Fact]
        public void Hand_speed()
        {
            GameObject main = Play("bishousu", 4);
            var game = main.GetComponent<BiShouSuManager>();
            var arrow = game.arrowObj.GetComponent<BiShouSuArrow>();
            Host.SetMousePosition(new Vector3(1, 1, 0));
            // A shot that misses costs an arrow; the arrow comes back for the next shot.
            Host.PressKey(KeyCode.Mouse0);
            Assert.Equal("14支", game.jianNumText.text);
            Assert.True(Host.RunUntil(() => !arrow.isMoving, 5f));
            Assert.Equal(0, Score);
            // Three hits of 10 reach the target of 30: the level is won.
            for (int i = 0; i < 3; i++)
            {
                Assert.True(Host.RunUntil(() => game.aniParent.childCount > 0, 10f));
                Host.PressKey(KeyCode.Mouse0);
                Touch(arrow, "OnTriggerEnter", game.aniParent.GetChild(0).gameObject);
                Assert.Equal(10 * (i + 1), Score);
                Assert.True(Host.RunUntil(() => !arrow.isMoving, 5f));
            }
            Assert.Equal("30", Overlay);
            Assert.True(LevelDone);
            Assert.Equal("11支", game.jianNumText.text);
        }

        [Fact]
        public void Maze()
        {
            GameObject main = Play("cyxd", 3);
            var player = main.GetComponentInChildren<CYXDPlayer>();
            GameObject level0 = Find(main, "Canvas/GameTable/Level0");
            Host.Run(2f);
            // The goal: 60 s bonus less the seconds taken.
            Touch(player, "OnTriggerEnter2D", level0.transform.Find("ZhongDian").gameObject);
            Assert.Equal(57, Score);
            Assert.True(LevelDone);
            NextLevel();
            Assert.True(Find(main, "Canvas/GameTable/Level1").activeSelf);
            Host.Run(1.1f);
            // A wall: −1 and back to the start.
            player.GetComponent<RectTransform>().anchoredPosition = new Vector2(100, 100);
            Touch(player, "OnTriggerEnter2D", Find(main, "Canvas/GameTable/Level1/Wall"));
            Assert.Equal(56, Score);
            Assert.Equal("56", Overlay);
            Assert.Equal(new Vector2(-800, -400), player.GetComponent<RectTransform>().anchoredPosition);
            // The piece follows the pointer held on it, and goes back to the start when let go.
            Session user = new Session(_ => { });
            user.Do("move Canvas/Player");
            user.Do("down Mouse0");
            user.Do("move 1400 800");
            Assert.Equal(new Vector2(1400, 800), Host.ScreenPointOf(player.gameObject));
            user.Do("up Mouse0");
            Assert.Equal(new Vector2(-800, -400), player.GetComponent<RectTransform>().anchoredPosition);
            // The last level's goal: the summary shows the points of the whole run.
            Touch(player, "OnTriggerEnter2D", Find(main, "Canvas/GameTable/Level1/ZhongDian"));
            Assert.True(LevelDone);
            Assert.True(Score > 56);
            Assert.Contains("本次累计得分：" + Score + "分", BVController.UI.levelCompletePanel.transform.Find("Bg/Content").GetComponent<Text>().text);
            // The best score is kept and shown.
            Assert.Equal(Score, PlayerPrefs.GetInt("CYXDHighScore"));
            Assert.Contains("通关最高得分：" + Score + "分", BVController.UI.levelCompletePanel.transform.Find("Bg/Content").GetComponent<Text>().text);
        }

        [Fact]
        public void Dodge_the_balls()
        {
            GameObject main = Play("dhq", 4);
            var game = main.GetComponent<DHQGameManager>();
            // Balls are launched within ±45° of the right.
            Host.Run(13.5f);
            var balls = game.EnemyParent.GetComponentsInChildren<DHQEnemy>();
            Assert.Equal(3, balls.Length);
            foreach (DHQEnemy ball in balls)
            {
                Vector2 v = ball.GetComponent<Rigidbody2D>().velocity;
                Assert.True(Mathf.Abs(Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg) <= 45f, v.ToString());
            }
            // A point a second survived; touching a ball ends the game.
            Assert.InRange(Score, 12, 14);
            // The player follows the pointer held on it (again after a release), and stays where it is let go.
            Session user = new Session(_ => { });
            user.Do("drag MainCanvas/Player 600 300");
            user.Do("drag MainCanvas/Player 1400 800");
            Assert.Equal(new Vector2(1400, 800), Host.ScreenPointOf(game.Player.gameObject));
            int score = Score;
            Touch(game.Player, "OnCollisionEnter2D", balls[0].gameObject);
            Assert.True(GameOver);
            Assert.Equal(score.ToString(), Overlay);
            Assert.Equal(score, PlayerPrefs.GetInt("DHQGameSore"));
        }

        [Fact]
        public void Pop_the_bubbles()
        {
            GameObject main = Play("dppao", 3);
            var game = main.GetComponent<DPPaoGameManager>();
            Assert.True(Host.RunUntil(() => game.gameTransform.childCount > 0, 5f));
            Host.Step(0.02f);
            // Each bubble scores 1 + level; a bubble escaping at the top ends the game.
            Host.Click(game.gameTransform.GetChild(0).gameObject);
            Assert.Equal(2, Score);
            Assert.True(Host.RunUntil(() => game.gameTransform.Cast<Transform>().Any(t => t.gameObject.activeSelf && !t.name.StartsWith("Eff")), 5f));
            Transform bubble = game.gameTransform.Cast<Transform>().First(t => t.GetComponent<DPPaoPaoPao>() != null);
            bubble.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 541, -1);
            Host.Step(0.02f);
            Assert.True(GameOver);
            Assert.Equal("2", Overlay);
        }

        [Fact]
        public void Crazy_stacking()
        {
            GameObject main = Play("fkdgg", 3);
            var game = main.GetComponent<FDKDDGameManager>();
            Host.Run(0.2f);
            // A click drops the block; landing +10; a landed block that falls −10.
            Host.PressKey(KeyCode.Mouse0);
            var first = game.perfabParent.GetChild(2).GetComponent<FKDDKCubeItem>();
            Touch(first, "OnCollisionEnter", game._FkdggMoveQiang.gameObject);
            Assert.Equal(10, Score);
            Host.Run(1.1f);
            var second = game.perfabParent.GetChild(2).GetComponent<FKDDKCubeItem>();
            Host.PressKey(KeyCode.Mouse0);
            Touch(second, "OnCollisionEnter", first.gameObject);
            Assert.Equal(20, Score);
            second.transform.localPosition = new Vector3(0, -2, 0);
            Host.Step(0.02f);
            Assert.Equal(10, Score);
            // 180 s; each block left adds 10 + 10 per unit of height, doubled once the base sways.
            Host.Run(181, 0.25f);
            Assert.True(GameOver);
            Assert.True(Score >= 2 * (10 + 20 + 20), Score.ToString());
            Assert.Equal(game.scoreText.text, Overlay);
        }

        [Fact]
        public void Find_the_ball()
        {
            GameObject main = Play("findball2", 2);
            var game = main.GetComponent<FindBallGameManager2>();
            var cups = Get<GameObject[]>(game, "cupObjs");
            var ball = Get<GameObject>(game, "ballObj").GetComponent<RectTransform>();
            Func<bool> ready = () => Get<bool>(game, "_ballCanClick");
            Func<GameObject> right = () => cups.First(c => Mathf.Abs(c.GetComponent<RectTransform>().anchoredPosition.x - ball.anchoredPosition.x) < 1f);
            // The cup with the ball: +1 and the next, harder level.
            Assert.True(Host.RunUntil(ready, 10f));
            Host.Click(right());
            Assert.True(Host.RunUntil(() => LevelDone, 5f));
            Assert.Equal(1, Score);
            Assert.Equal("1", Overlay);
            NextLevel();
            // Another cup ends the game.
            Assert.True(Host.RunUntil(ready, 10f));
            Host.Click(cups.First(c => c != right()));
            Assert.True(Host.RunUntil(() => GameOver, 5f));
            Assert.Equal(1, Score);
            Assert.Equal(1, PlayerPrefs.GetInt("FindBall_TopScore"));
        }

        [Fact]
        public void Find_the_other_half()
        {
            GameObject main = Play("findotherhalf", 2);
            var game = main.GetComponent<FindOtherHalfGameManager>();
            var levels = Get<LevelInfo[]>(game, "_levelInfos");
            // The right half: after its fill (1 s) and a pause, seconds left / 30 + 1.
            Host.Click(levels[0].OptionImages[game.AnswerIndex].transform.parent.gameObject);
            Host.Run(2.5f);
            Assert.True(LevelDone);
            Assert.Equal(3, Score);
            Assert.Equal("3", Overlay);
            NextLevel();
            Assert.True(levels[1].LevelObj.activeSelf);
            // A wrong half ends the game.
            Host.Click(levels[1].OptionImages[1 - game.AnswerIndex].transform.parent.gameObject);
            Host.Run(2.5f);
            Assert.True(GameOver);
            Assert.Equal(3, PlayerPrefs.GetInt("FindOtherHalf_TopScore"));
        }

        [Fact]
        public void Dodge_the_falling_cubes()
        {
            GameObject main = Play("hidecube", 2);
            Transform cubes = main.transform.Find("Cubes");
            Transform character = main.transform.Find("Character");
            // A cube that reaches the floor +1.
            Assert.True(Host.RunUntil(() => cubes.childCount > 0, 5f));
            Touch(cubes.GetChild(0).GetComponent<CubeItem>(), "OnCollisionEnter2D", Find(main, "BottomWall"));
            Assert.Equal(1, Score);
            Assert.Equal("1", Overlay);
            // The arrow keys change lane; a cube on the character ends the game.
            Host.PressKey(KeyCode.LeftArrow);
            Assert.Equal(-1.51f, character.localPosition.x, 2);
            Assert.True(Host.RunUntil(() => cubes.Cast<Transform>().Any(t => t.GetComponent<BoxCollider2D>().isTrigger == false), 5f));
            Touch(cubes.Cast<Transform>().First(t => !t.GetComponent<BoxCollider2D>().isTrigger).GetComponent<CubeItem>(), "OnCollisionEnter2D", character.gameObject);
            Assert.True(GameOver);
            Assert.Equal(1, PlayerPrefs.GetInt("HideCube_TopScore"));
        }

        [Fact]
        public void Throw_the_ball()
        {
            GameObject main = Play("pitchball", 2);
            Func<PanabolaCTRL> ball = () => main.transform.Cast<Transform>().Select(t => t.GetComponent<PanabolaCTRL>()).Last(b => b != null && b.gameObject.activeSelf);
            // A throw that lands in the cup scores the lives left + 1.
            PanabolaCTRL first = ball();
            Vector3 d = first.target.position - first.transform.position;
            first.Throw(new Vector3(d.x, d.y + 4.9f, 0));
            Host.Run(1.2f);
            Assert.Equal(3, Score);
            Assert.Equal("3", Overlay);
            Assert.True(Host.RunUntil(() => LevelDone, 5f));
            NextLevel();
            Assert.Equal("2", GuanKa);
            // The A key skips a level; the overlay counts on past the two level layouts.
            Host.PressKey(KeyCode.A);
            Assert.Equal("3", GuanKa);
            // Three misses end the game.
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal(2 - i, main.transform.Find("Canvas").Cast<Transform>().Count(t => t.name.StartsWith("Life") && t.gameObject.activeSelf));
                ball().Throw(new Vector3(0, -1, 0));
                Host.Run(1.2f);
            }
            Assert.True(GameOver);
            Assert.Equal(3, Score);
        }

        [Fact]
        public void Number_clouds()
        {
            GameObject main = Play("numbercloud", 3);
            var avatar = main.GetComponentInChildren<NumberCloudAvatarController>();
            Func<int, NumberCloudItem[]> row = i => main.transform.Find("Clouds").GetChild(i + 1).GetComponentsInChildren<NumberCloudItem>();
            // A wrong number vanishes; the next number scores and adds a row.
            Touch(avatar, "OnTriggerEnter2D", row(0).First(c => !c.right).gameObject);
            Host.Run(1.1f);
            Assert.Equal(2, row(0).Length);
            Assert.Equal(0, Score);
            Touch(avatar, "OnTriggerEnter2D", row(0).First(c => c.right).gameObject);
            Assert.Equal(1, Score);
            Assert.Equal("1", Overlay);
            Assert.Equal(4, main.transform.Find("Clouds").childCount);
            // 180 s end the game: the overlay's panel, not the game's own result panel.
            Host.Run(181, 0.25f);
            Assert.True(GameOver);
            Assert.False(Find(main, "Canvas/ResultPanel").activeInHierarchy);
            Assert.Equal(1, PlayerPrefs.GetInt("NumberCloud_TopScore"));
        }

        [Fact]
        public void Number_cubes()
        {
            GameObject main = Play("numbercube", 3);
            var game = main.GetComponent<NumberCubeGameManager>();
            Func<NumberCubeLine> oldest = () => Get<List<NumberCubeLine>>(game, "_lines")[0];
            Func<int> target = () => Get<int>(game, "currentPlayerNumber");
            Func<int, GameObject> column = i => Find(main, "Canvas/Select" + i);
            // The sum shown is a number of the oldest row.
            string[] sum = Find(main, "Canvas/Player").GetComponentInChildren<Text>().text.Split('+', '-');
            Assert.Equal(target(), Find(main, "Canvas/Player").GetComponentInChildren<Text>().text.Contains("+") ? int.Parse(sum[0]) + int.Parse(sum[1]) : int.Parse(sum[0]) - int.Parse(sum[1]));
            // Its column +1 and the row clears; another column costs a life; no life left ends it.
            Host.Click(column(Enumerable.Range(0, 4).First(i => oldest().GetNumber(i) == target())));
            Host.Run(1.1f);
            Assert.Equal(1, Score);
            Assert.Equal("1", Overlay);
            for (int life = 2; life >= 0; life--)
            {
                Host.Click(column(Enumerable.Range(0, 4).First(i => oldest().GetNumber(i) != target())));
                Host.Run(1.1f);
                Assert.Equal(life.ToString(), TimeSlot);
            }
            Assert.True(GameOver);
            Assert.Equal(1, Score);
        }

        [Fact]
        public void Make_ten()
        {
            GameObject main = Play("numberpairing", 3);
            Transform plate = main.transform.Find("Canvas/Plate");
            Func<int, NumberItem> cell = i => plate.GetChild(i).GetComponent<NumberItem>();
            Func<int, bool> ten = i => cell(i).GetNumber() > 0 && cell(i).GetNumber() + cell(i + 1).GetNumber() == 10;
            // Neighbours that don't make ten: the selection drops, nothing clears.
            int wrong = Enumerable.Range(0, plate.childCount - 1).First(i => !ten(i));
            Host.Click(plate.GetChild(wrong).gameObject);
            Host.Click(plate.GetChild(wrong + 1).gameObject);
            Assert.Equal(8, Enumerable.Range(0, 8).Count(i => cell(i).GetNumber() > 0));
            // Each pair that makes ten clears; the last wins the level: seconds left / (90 / 3) + 1.
            for (int i = 0; i < plate.childCount - 1; i++)
            {
                if (ten(i))
                {
                    Host.Click(plate.GetChild(i).gameObject);
                    Host.Click(plate.GetChild(i + 1).gameObject);
                }
            }
            Assert.True(Host.RunUntil(() => LevelDone, 5f));
            Assert.Equal(4, Score);
            Assert.Equal("4", Overlay);
            NextLevel();
            Host.Run(0.1f);
            Assert.Equal(12, plate.childCount);
            // Time out ends the game.
            Host.Run(61, 0.25f);
            Assert.True(Host.RunUntil(() => GameOver, 5f));
            Assert.Equal(4, PlayerPrefs.GetInt("NumberPairing_TopScore"));
        }

        [Fact]
        public void Memory_training()
        {
            GameObject main = Play("memorytraining", 3);
            var game = main.GetComponent<MemoryTrainingGameManager>();
            Func<CharacterItem[]> cells = () => main.transform.Find("Canvas/Grid").GetComponentsInChildren<CharacterItem>();
            Assert.Equal("1", GuanKa);
            // After 5 s of memorising, each picture of the hinted type +1, type by type.
            Host.Run(5.1f);
            for (int i = 0; i < 4; i++)
            {
                int key = Get<int>(game, "_selectKey");
                Host.Click(cells().First(c => c._imageIndex == key && c.canClick).gameObject);
            }
            Assert.Equal(4, Score);
            Assert.Equal("4", Overlay);
            Host.Click(cells().First(c => c._imageIndex == -1).gameObject);   // a cell clicked after the win changes nothing
            Assert.True(Host.RunUntil(() => LevelDone, 5f));
            Host.Run(2f);
            Assert.False(GameOver);
            NextLevel();
            Assert.Equal("2", GuanKa);
            // A wrong cell ends the game.
            Host.Run(5.1f);
            Host.Click(cells().First(c => c._imageIndex == -1).gameObject);
            Assert.True(Host.RunUntil(() => GameOver, 5f));
            Assert.Equal(4, PlayerPrefs.GetInt("MemoryTraining_TopScore"));
        }

        /// <summary>A drag of the object onto another, the mouse following it (the games read Input.mousePosition).</summary>
        private static void Drop(GameObject item, GameObject onto)
        {
            Vector2 from = Host.ScreenPointOf(item), to = Host.ScreenPointOf(onto);
            Host.SetMousePosition(to);
            Host.DragFromTo(item, from, to);
        }

        [Fact]
        public void Connect_the_letters()
        {
            GameObject main = Play("connectioncharacter", 3);
            Assert.Equal("007ConnectionCharaterGamePrefab", main.transform.parent.name);
            Func<ConnectionCharacterDragItem[]> letters = () => main.transform.Find("Bottom").GetComponentsInChildren<ConnectionCharacterDragItem>();
            Func<ConnectionCharacterDragItem, GameObject> end = l => Get<GameObject>(l, "_character");
            Host.Run(0.1f);
            // Each letter dropped on the end of its line stays; all placed: seconds left / 30 + 1.
            foreach (ConnectionCharacterDragItem letter in letters())
            {
                Drop(letter.gameObject, end(letter));
                Assert.False(letter.GetComponent<Text>().raycastTarget);
            }
            Assert.True(LevelDone);
            Assert.Equal(4, Score);
            Assert.Equal("4", Overlay);
            NextLevel();
            Host.Run(0.1f);
            // A letter on another line's end fails the level.
            ConnectionCharacterDragItem[] four = letters();
            Assert.Equal(4, four.Length);
            Drop(four[0].gameObject, end(four[1]));
            Assert.True(LevelDone);
            Assert.Equal("闯关失败", LevelTitle);
            Assert.Equal(4, PlayerPrefs.GetInt("ConnectionCharacter_TopScore"));
        }

        [Fact]
        public void Eliminate_the_idioms()
        {
            GameObject main = Play("eliminatingidioms", 3);
            var game = main.GetComponent<EliminatingIdiomsGameManager>();
            var idioms = Get<List<string>>(game, "levelIdiomList");
            Transform tiles = main.transform.Find("Canvas/Tiles");
            Func<char, GameObject> tile = c => tiles.Cast<Transform>().First(t => t.gameObject.activeSelf && t.GetComponentInChildren<Text>().text == c.ToString()
                && t.GetComponent<Image>().sprite.name != "tile1").gameObject;
            Assert.Equal(10, idioms.Count);
            Assert.Equal(40, tiles.Cast<Transform>().Count(t => t.gameObject.activeSelf));
            // Four tiles that spell no idiom of the level: nothing.
            string wrong = string.Concat(idioms.Take(4).Select(i => i[0]));
            Assert.DoesNotContain(wrong, idioms);
            foreach (char c in wrong) Host.Click(tile(c));
            Assert.Equal(0, Score);
            // Each idiom spelled +1; all ten win the level.
            while (idioms.Count > 0)
            {
                foreach (char c in idioms[0]) Host.Click(tile(c));
                Host.Step(0.02f);
            }
            Assert.Equal(10, Score);
            Assert.Equal("10", Overlay);
            Assert.True(LevelDone);
            NextLevel();
            Assert.Equal(15, Get<List<string>>(game, "levelIdiomList").Count);
            // The level's time (450 s) running out ends the game.
            Host.Run(451, 0.5f);
            Assert.True(GameOver);
        }

        [Fact]
        public void Spelling()
        {
            GameObject main = Play("fluentandwitty", 3);
            Transform letters = main.transform.Find("Canvas/Letters");
            Func<string, GameObject> tile = c => letters.Cast<Transform>().First(t => t.gameObject.activeInHierarchy && t.GetComponentInChildren<Text>().text == c).gameObject;
            Host.Run(1.1f);
            Assert.Equal("59", TimeSlot);
            // Twelve letters to pick from, three slots for the word.
            Assert.Equal(12, letters.Cast<Transform>().Count(t => t.gameObject.activeInHierarchy));
            Assert.Equal(3, main.transform.Find("Canvas/Answers").Cast<Transform>().Count(t => t.gameObject.activeInHierarchy));
            // A letter out of order costs 3 s; the word in order wins the seconds left.
            Host.Click(tile("T"));
            Assert.Equal("56", TimeSlot);
            foreach (string c in new[] { "C", "A", "T" }) Host.Click(tile(c));
            Host.Run(4.1f);
            Assert.True(LevelDone);
            Assert.Equal(56, Score);
            Assert.Equal("56", Overlay);
            NextLevel();
            // The time running out ends the game.
            Host.Run(61, 0.5f);
            Assert.True(GameOver);
            Assert.Equal(56, PlayerPrefs.GetInt("FluentAndWitty_TopScore"));
        }

        [Fact]
        public void Untangle_the_lines()
        {
            GameObject main = Play("untangle", 3);
            Transform level = main.transform.Find("Level");
            Camera camera = BVController.CurrentCamera;
            Action<int, Vector2> move = (i, to) =>
            {
                GameObject point = level.GetChild(i).gameObject;
                Vector3 screen = camera.WorldToScreenPoint(level.TransformPoint(new Vector3(to.x, to.y, 0)));
                Host.SetMousePosition(screen);
                Host.DragFromTo(point, Host.ScreenPointOf(point), screen);
            };
            Func<string> steps = () => main.GetComponentsInChildren<Text>().First(t => t.text.StartsWith("剩余步数")).text;
            Assert.Equal("1", GuanKa);
            Assert.Equal("剩余步数：2", steps());
            // A move that leaves the bridges crossed costs a step.
            move(0, new Vector2(-300, -200));
            Assert.Equal("剩余步数：1", steps());
            Assert.True((new Vector3(-300, -200, 0) - level.GetChild(0).GetComponent<RectTransform>().anchoredPosition3D).magnitude < 0.1f);
            Assert.False(LevelDone);
            // A move that uncrosses them wins the level.
            move(1, new Vector2(-300, 0));
            Assert.True(LevelDone);
            Assert.Equal(1, PlayerPrefs.GetInt("CurrentLevel"));
            NextLevel();
            Host.Step(0.02f);
            Assert.Equal("2", GuanKa);
            // The last step spent with the bridges still crossed fails the level.
            move(0, new Vector2(-300, -200));
            Assert.True(LevelDone);
            Assert.Equal("闯关失败", LevelTitle);
        }

        [Fact]
        public void Dynamic_fusion()
        {
            GameObject main = Play("dynamicfusionimage", 1);
            var game = main.GetComponent<DynamicFusionImageGameManager>();
            Func<string, string> text = field => Get<Text>(game, field).text;
            // The pair drifts apart from 10° towards 20° over 30 s; confirm records the degree and
            // brings it back; a sweep to the limit without confirm raises the speed.
            Host.Run(14.9f);
            Assert.Equal("当前棱镜度：15", text("degreeText"));
            Host.Click(Get<Button>(game, "confirmBtn"));
            Host.Run(45.5f);
            Assert.Equal("速度等级：2级", text("speedText"));
            // A pause while the pair drifts apart, then resume: it goes on drifting apart.
            Host.Run(4.9f);
            Assert.Equal("当前棱镜度：13", text("degreeText"));
            game.SetPauseStatus(true);
            game.SetPauseStatus(false);
            Host.Run(2f);
            Assert.Equal("当前棱镜度：14", text("degreeText"));
            // A confirm on the way back, near the start of the range, lowers the speed.
            Host.Click(Get<Button>(game, "confirmBtn"));
            Host.Run(2f);
            Host.Click(Get<Button>(game, "confirmBtn"));
            Assert.Equal("速度等级：1级", text("speedText"));
            // The dropdown starts a new game: 180 s, then its own results.
            Host.Choose(Get<Dropdown>(game, "dropdown").gameObject, 1);
            Assert.Equal("速度等级：1级", text("speedText"));
            Host.Run(181, 0.25f);
            Assert.True(GameOver);
            Assert.Contains("棱镜度等级：平均0 最大0", text("resultContext"));
            Assert.Equal("0", TimeSlot);
        }

        [Fact]
        public void Dynamic_fusion_left_while_the_pair_moves()
        {
            Play("dynamicfusionimage", 1);
            Host.Run(1f);
            SceneManager.unload_current_scence();                   // as the way back to the menu does
            Host.Run(0.1f);                                         // its tween dies with it
        }

        /// <summary>The direction an optotype's E points (0 up, 1 down, 2 left, 3 right), from its rotation.</summary>
        private static int Direction(Transform e)
        {
            float z = e.localEulerAngles.z;
            return Mathf.Abs(z) < 1 ? 0 : Mathf.Abs(z - 180) < 1 ? 1 : Mathf.Abs(z - 90) < 1 ? 2 : 3;
        }

        [Fact]
        public void Red_green_optotypes()
        {
            GameObject main = Play("honglvshibiao", 0);
            var game = main.GetComponent<HongLvShiBiaoManager>();
            Func<int> current = () => Array.IndexOf(game.ShiBiaoItems, game.ShiBiaoArrow.parent.GetComponent<HongLvShiBiaoItem>());
            Func<int> right = () => Direction(game.ShiBiaoItems[current()].shiBiaoTrans);
            KeyCode[] keys = { KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow };
            // The right arrow (button or key) moves on; a wrong one counts an error and stays.
            Host.Click(game.arrowButtons[right()]);
            Assert.Equal(1, current());
            Host.Click(game.arrowButtons[(right() + 1) % 4]);
            Assert.Equal(1, current());
            Assert.Contains("红色按键:1次/错误:0次 绿色(抑制)按键:0次/错误:1次", game.tiShiText.text);
            while (current() != 0 || game.tiShiText.text.Contains("按键:1次/"))
            {
                Host.PressKey(keys[right()]);
            }
            Assert.Contains("红色按键:3次/错误:0次 绿色(抑制)按键:6次/错误:1次", game.tiShiText.text);
            // 180 s: the result panel with the accuracy and the row times.
            Host.Run(181, 0.25f);
            Assert.True(game.gameOverPanel.activeSelf);
            Assert.StartsWith("总正确率：90.00%", game.gameContextText.text);
            Assert.Contains("第1行(", game.gameContextText.text);
            Assert.Equal("1", TimeSlot);
        }

        [Fact]
        public void Lens_reading()
        {
            GameObject main = Play("jinpianyuedu", 3);
            var game = main.GetComponent<JinPianYueDuManager>();
            Func<int> right = () => Direction(game.ShiBiaoArrow.parent.GetComponent<JinPianYueDuItem>().shiBiaoTrans);
            // A right arrow, a wrong one (marked red), and 5 s with no answer count as an error.
            Host.Click(game.arrowButtons[right()]);
            Transform wrongItem = game.ShiBiaoArrow.parent;
            Host.Click(game.arrowButtons[(right() + 1) % 4]);
            Assert.Equal(Color.red, wrongItem.GetComponent<JinPianYueDuItem>().shiBiaoTrans.GetComponent<Image>().color);
            Host.Run(6.1f);
            Assert.Contains("镜片等级:0.5D 视标大小:3.7 按键:3次 错误按键:2次", game.tiShiText.text);
            // 180 s: the result panel.
            Host.Run(181, 0.25f);
            Assert.True(game.gameOverPanel.activeSelf);
            Assert.StartsWith("总正确率：", game.gameContextText.text);
        }

        [Fact]
        public void Partial_perception()
        {
            GameObject main = Play("jubuganzhi", 3);
            var game = main.GetComponent<JuBuGanZhiManager>();
            Func<string> shown = () => game.tableTransform.Cast<Transform>().First(t => t.gameObject.activeSelf).GetComponent<Image>().sprite.name;
            Func<bool, Button> answer = right => game.selectBtns.First(b => (b.GetComponentInChildren<Text>().text == shown()) == right);
            // The picture's name +1; another −1 (not below 0).
            Host.Click(answer(true));
            Assert.Equal(1, Score);
            Host.Run(1.1f);
            Host.Click(answer(false));
            Assert.Equal(0, Score);
            Host.Run(0.6f);
            Host.Click(answer(true));
            Assert.Equal("1", Overlay);
            // 60 s end the game; the best score is kept.
            Host.Run(62, 0.25f);
            Assert.True(GameOver);
            Assert.Equal("本次得分:1 \n 最高得分:1 ", game.gameContextText.text);
        }

        [Fact]
        public void Block_road()
        {
            GameObject main = Play("jmgl", 2);
            var game = main.GetComponent<JMGLManager>();
            Func<Transform> foot = () => Get<Transform>(game, "player").Find("PlayerFoot");
            Assert.False(game.togglesList[1].interactable);
            game.togglesList[0].isOn = true;
            Host.Click(Find(main, "UICanvas/Select/Start"));
            Assert.Equal("1", GuanKa);
            // Play: the figure walks; reaching the goal wins +1 and unlocks the next level.
            Host.Click(game.playBtnObj);
            float z = foot().position.z;
            Host.Run(1f);
            Assert.Equal(z - 5, foot().position.z, 1);
            Touch(foot().GetComponent<JMGLCollision>(), "OnTriggerEnter", Find(main, "Levels/Level0/GameOver"));
            Assert.True(LevelDone);
            Assert.Equal(1, Score);
            Assert.Equal("1", Overlay);
            Assert.True(game.togglesList[1].interactable);
            NextLevel();
            Assert.Equal("2", GuanKa);
            // A fall loses the level.
            Host.Click(game.playBtnObj);
            foot().position = new Vector3(0, -21, 0);
            Host.Step(0.02f);
            Assert.True(LevelDone);
            Assert.Equal("闯关失败", LevelTitle);
            Assert.Equal(1, Score);
        }

        [Fact]
        public void Find_the_kittens()
        {
            GameObject main = Play("jyzxm", 3);
            var game = main.GetComponent<JYZXMGameManager>();
            Func<int> hidden = () => Get<List<int>>(game, "curFindIndexList")[0];
            // The animal shows, hides; its hole +1 and the round is won.
            Assert.True(Host.RunUntil(() => Get<bool>(game, "isStartFind"), 5f));
            Host.Click(game.maoParentBtnList[hidden()]);
            Assert.Equal(1, Score);
            Host.Run(1.1f);
            Assert.True(LevelDone);
            Assert.Equal("恭喜过关", LevelTitle);
            NextLevel();
            // Another hole −1 and the round is lost.
            Assert.True(Host.RunUntil(() => Get<bool>(game, "isStartFind"), 5f));
            Host.Click(game.maoParentBtnList[(hidden() + 1) % 6]);
            Assert.Equal(0, Score);
            Assert.Equal("0", Overlay);
            Host.Run(1.1f);
            Assert.Equal("闯关失败", LevelTitle);
            Assert.Equal(1, PlayerPrefs.GetInt("JiYiZhaoXiaoMaoHighScore"));
        }

        [Fact]
        public void Read_the_clock()
        {
            GameObject main = Play("kanshijian", 3);
            var game = main.GetComponent<Kanshijian_Control>();
            Func<bool, Button> clock = right => game.timeBtnList.First(b =>
            {
                string[] shown = game.showTime.text.Split(':'), face = b.GetComponent<Image>().sprite.name.Split('-');
                return (int.Parse(shown[0]) % 12 == int.Parse(face[0]) % 12 && shown[1] == face[1]) == right;
            });
            // The matching clock +1; another −1; below 0 the game ends.
            Host.Click(clock(true));
            Assert.Equal(1, Score);
            Host.Run(1.1f);
            Host.Click(clock(false));
            Assert.Equal(0, Score);
            Host.Run(1.1f);
            Host.Click(clock(false));
            Host.Run(1.1f);
            Assert.True(GameOver);
            Assert.Equal("0", Overlay);
        }

        /// <summary>The sliding puzzle's board, piece numbers in grid order (n × n is the blank).</summary>
        private static int[] Board(Transform table)
        {
            return table.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => int.Parse(t.name.Substring(5))).ToArray();
        }

        /// <summary>The pieces to click, in order, that solve the board (breadth-first), or null if none does.</summary>
        private static List<int> Solve(int[] board, int n)
        {
            string start = string.Join(",", board), goal = string.Join(",", Enumerable.Range(1, n * n));
            var prev = new Dictionary<string, KeyValuePair<string, int>> { { start, new KeyValuePair<string, int>(null, 0) } };
            var queue = new Queue<string>();
            queue.Enqueue(start);
            while (queue.Count > 0 && !prev.ContainsKey(goal))
            {
                int[] b = queue.Dequeue().Split(',').Select(int.Parse).ToArray();
                int blank = Array.IndexOf(b, n * n);
                foreach (int d in new[] { -1, 1, -n, n })
                {
                    int t = blank + d;
                    if (t < 0 || t >= n * n || (d == -1 && blank % n == 0) || (d == 1 && blank % n == n - 1)) continue;
                    int[] c = (int[])b.Clone();
                    c[blank] = c[t];
                    c[t] = n * n;
                    string key = string.Join(",", c);
                    if (prev.ContainsKey(key)) continue;
                    prev[key] = new KeyValuePair<string, int>(string.Join(",", b), b[t]);
                    queue.Enqueue(key);
                }
            }
            if (!prev.ContainsKey(goal)) return null;
            var moves = new List<int>();
            for (string k = goal; prev[k].Key != null; k = prev[k].Key) moves.Add(prev[k].Value);
            moves.Reverse();
            return moves;
        }

        [Fact]
        public void Huarong_dao()
        {
            GameObject main = Play("hrd", 3);
            var game = main.GetComponent<HRDGameManager>();
            Transform table = game.table.transform;
            // A piece away from the blank does not move; the pieces beside it slide, until solved.
            int[] board = Board(table);
            int far = Enumerable.Range(0, 9).First(i => Mathf.Abs(i / 3 - Array.IndexOf(board, 9) / 3) + Mathf.Abs(i % 3 - Array.IndexOf(board, 9) % 3) > 1);
            Host.Click(table.Find("piece" + board[far]).gameObject);
            Assert.Equal(board, Board(table));
            List<int> moves = Solve(board, 3);
            Assert.NotNull(moves);
            foreach (int piece in moves) Host.Click(table.Find("piece" + piece).gameObject);
            Assert.True(LevelDone);
            // The next level is 4 × 4.
            Host.Step(0.02f);
            NextLevel();
            Host.Step(0.02f);
            Assert.Equal(16, Board(table).Length);
            Assert.True(Solvable(Board(table)));
        }

        /// <summary>A sliding board can be solved when its order is as odd or even as the blank's steps home.</summary>
        private static bool Solvable(int[] board)
        {
            int n = (int)Math.Round(Math.Sqrt(board.Length)), blank = Array.IndexOf(board, board.Length), inversions = 0;
            for (int i = 0; i < board.Length; i++)
                for (int j = i + 1; j < board.Length; j++)
                    if (board[i] > board[j]) inversions++;
            return (inversions + (n - 1 - blank / n) + (n - 1 - blank % n)) % 2 == 0;
        }

        [Fact]
        public void Sliding_puzzle_boards_can_always_be_solved()
        {
            GameObject main = Play("hrd", 3);
            var game = main.GetComponent<HRDGameManager>();
            for (int i = 0; i < 20; i++)
            {
                game.GameStart();
                Assert.True(Solvable(Board(game.table.transform)), string.Join(",", Board(game.table.transform)));
            }
        }

        [Fact]
        public void Plane_war()
        {
            GameObject main = Play("fjdz", 4);
            var game = main.GetComponent<FJDZGameManager>();
            Func<string, GameObject> flying = name => Object.FindObjectsOfType<Transform>().First(t => t.name == name + "(Clone)" && t.gameObject.activeInHierarchy).gameObject;
            // The gun fires from 1 s, an enemy comes every 0.5 s: a bullet on an enemy kills it.
            Host.Run(1.1f);
            GameObject enemy = flying("Enemy0");
            Touch(flying("Bullet").GetComponent<FJDZBullet>(), "OnTriggerEnter2D", enemy);
            Assert.True(enemy.GetComponent<FJDZEnemy>().isDeath);
            Host.Step(0.02f);
            Assert.Equal(1, Score);
            Assert.Equal("1", Overlay);
            // An enemy on the ship ends the game.
            Host.Run(0.6f);
            Touch(game.fjPlayer, "OnTriggerEnter2D", Object.FindObjectsOfType<FJDZEnemy>().First(e => !e.isDeath && e.gameObject.activeInHierarchy).gameObject);
            Assert.True(GameOver);
            Assert.Equal(GameState.GameOver, game.gameState);
        }

        [Fact]
        public void Table_tennis()
        {
            GameObject main = Play("pingpang", 2);
            var game = main.GetComponent<PingPangGameManager>();
            Func<PingPangBall> ball = () => game.gameTable.GetComponentsInChildren<PingPangBall>().Last();
            Action<string> hit = name => { Touch(ball(), "OnCollisionEnter", Find(main, name)); Host.Step(0.02f); };
            // A ball off the computer's half is followed by the computer's paddle, frame by frame.
            Touch(ball(), "OnCollisionExit", Find(main, "PingPangTable_2"));
            foreach (float x in new[] { 0.5f, -0.7f })
            {
                ball().transform.position = new Vector3(x, 0.3f, -14f);
                Host.Step(0.02f);
                Assert.Equal(x, game.gameTable.pingPangPai_2.position.x, 3);
            }
            // The player's return, then out: the player's point.
            hit("PingPangPai_1");
            hit("Wall");
            Assert.Equal(1, Score);
            Assert.Equal("1", Overlay);
            // A bounce on the player's own half, then out: the computer's point.
            Host.Run(1.1f);
            hit("PingPangTable_1");
            hit("Wall");
            Assert.Equal("1", game.scoreAiText.text);
            // Eleven points end the game.
            for (int i = 0; i < 10; i++)
            {
                Host.Run(1.1f);
                hit("PingPangPai_1");
                hit("Wall");
            }
            Assert.True(GameOver);
            Assert.Equal(11, Score);
            Assert.StartsWith("游戏胜利 \n 比分：11:1", game.gameOverContext.text);
        }

        [Fact]
        public void Endless_ball()
        {
            GameObject main = Play("wujinxiaoqiu", 2);
            var ball = main.GetComponentInChildren<player>();
            // The distance run is the score.
            Host.Run(2f);
            Assert.True(Score >= 12, Score.ToString());
            Assert.Equal(Mathf.FloorToInt(ball.transform.position.z), Score);
            Assert.Equal(Score.ToString(), Overlay);
            // Passing a bridge joint lays the next segment.
            Touch(main.GetComponentInChildren<Bridging>(), "OnTriggerEnter", ball.gameObject);
            Assert.Equal(1480, main.transform.Find("Road").Cast<Transform>().Last().localPosition.z);
            // A barrier ends the run.
            Touch(main.GetComponentInChildren<Barrier>(), "OnTriggerEnter", ball.gameObject);
            Assert.True(GameOver);
            Assert.True(ball.gameOver.gameObject.activeSelf);
            Assert.Equal(0, Time.timeScale);
        }

        [Fact]
        public void Snake_arena()
        {
            GameObject main = Play("dragonandsnake", 4);
            // The lobby plays its music at the app's music volume.
            Assert.Equal(Edata.VolBGM(), Find(main, "Canvas").GetComponent<AudioSource>().volume);
            // The lobby: the next role, then Single saves the choices and starts the game.
            Host.Click(Find(main, "Canvas/lobby/RoleShow"));
            Assert.True(Find(main, "Canvas/lobby/RoleShow/Role1").activeSelf);
            for (int i = 0; i < 5; i++) Host.Click(Find(main, "Canvas/lobby/ToolShow"));    // the net as the left button's skill
            Host.Click(Find(main, "Canvas/lobby/Single"));
            Assert.Equal(1, PlayerPrefs.GetInt("dragonandsnake_roleIndex"));
            Assert.True(Find(main, "Canvas/gameui").activeSelf);
            Host.Step(0.02f);
            Games._131DragonAndSnake.Scripts.RoleMotor me = DragonAndSnakeGame.Instance.roles[0];
            Assert.Equal("role1(Clone)", me.name);
            Assert.Equal(6, DragonAndSnakeGame.Instance.roles.Count);
            Func<string> length = () => Find(main, "Canvas/gameui/Length").GetComponent<Text>().text;
            // Food under the head: +1, +2 for the role's favourite (rice).
            Func<IEnumerable<Transform>> foods = () => Find(main, "game").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf && t.name.StartsWith("food_"));
            foreach (Transform f in foods()) f.position = new Vector3(1000, 1000, 0);
            Transform food = foods().First();
            int gain = food.name == "food_rice" ? 2 : 1;
            int start = me.targetNodeCount;                         // 7, or more if the first frame's food lay under the head
            food.position = me.head.position;
            Host.Step(0.02f);
            Host.Step(0.02f);
            Assert.Equal((start + gain).ToString(), length());
            // The wall: the snake starts again, half as long (7 at least).
            me.head.position = new Vector3(400, 0, 0);
            Host.Step(0.02f);
            Host.Step(0.02f);
            Assert.Equal("7", length());
            // 90 s end the game (a net cast just before still flies): the rank and the length.
            Host.Run(89, 0.1f);
            DragonAndSnakeGame.Instance.roles.First(r => r != me).head.position = me.head.position + Vector3.right * 40;
            Host.PressKey(KeyCode.Mouse0);
            Host.Run(2, 0.1f);
            Assert.True(Find(main, "Canvas/gameui/GameOver").activeSelf);
            Assert.StartsWith("最终长度", Find(main, "Canvas/gameui/GameOver/Text (1)").GetComponent<Text>().text);
            // Leaving clears the round; the net in flight ends with its target.
            Host.Click(Find(main, "Canvas/gameui/GameOver/Button"));
            for (int i = 0; i < 20; i++, System.Threading.Thread.Sleep(20)) Host.Step(0.02f);
            Assert.True(Find(main, "Canvas/lobby").activeSelf);
        }

        [Fact]
        public void Billiards()
        {
            GameObject main = Play("billiards", 4);
            var ui = main.GetComponent<TableUIManager>();
            var pocket = main.GetComponentInChildren<Cube>();
            Assert.Equal(15, GameLayer.BallGroup_TOTAL.Count);
            Assert.Equal("你的回合", ui.hintText.text);
            // A numbered ball pocketed is the shooter's; the cue ball goes back to its spot.
            Touch(pocket, "OnCollisionEnter", GameLayer.BallGroup_TOTAL[0]);
            Touch(pocket, "OnCollisionEnter", main.GetComponentInChildren<GameLayer>().cueBall);
            Assert.Equal("自己：1", ui.jinQiuText.text);
            // A shot that pockets nothing hands the turn to the computer.
            Host.PressKey(KeyCode.Space);
            Host.Run(10.5f);
            Assert.Equal("电脑回合", ui.hintText.text);
            Assert.False(GameLayer.BallGroup_TOTAL[0].activeSelf);
            // All fifteen pocketed end the game.
            foreach (GameObject b in GameLayer.BallGroup_TOTAL.Skip(1)) Touch(pocket, "OnCollisionEnter", b);
            Assert.True(GameOver);
            Assert.Equal("电脑：14", ui.aiJinQiuText.text);
            Assert.Contains("很遗憾，你输了！", ui.gameContextText.text);
        }
    }

    /// <summary>A game of this area from the program's start: the game list, a game, the record on the server.</summary>
    public class Games005Root1AppTests : AppTest
    {
        /// <summary>Behind the paid-days check: the test buys the days.</summary>
        public Games005Root1AppTests()
        {
            PaidDays();
        }

        [Fact]
        public void A_game_from_the_menu_uploads_its_score_on_the_way_back()
        {
            CheckedBefore();
            OpenGameList();
            Click("躲避方块", 1f);
            GameObject main = SceneManager.game_curr;
            Assert.NotNull(main.GetComponent<HideCubeGameManager>());
            Transform cubes = main.transform.Find("Cubes");
            Assert.True(Host.RunUntil(() => cubes.childCount > 0, 5f));
            Games005Root1Tests.Touch(cubes.GetChild(0).GetComponent<CubeItem>(), "OnCollisionEnter2D", main.transform.Find("BottomWall").gameObject);
            Assert.True(Host.RunUntil(() => cubes.childCount > 0, 5f));
            Games005Root1Tests.Touch(cubes.GetChild(0).GetComponent<CubeItem>(), "OnCollisionEnter2D", main.transform.Find("Character").gameObject);
            Assert.True(BVController.UI.GameOverPanel.activeSelf);
            Click("QuitGame", 1f);
            GameRecord record = Server.Store.Read(s => s.GameRecords.Single());
            Assert.Equal("hidecube", record.GameName);
            Assert.Equal("1", record.Score);
            Assert.True(SceneManager.mainscene_root.activeSelf);
        }
    }
}
