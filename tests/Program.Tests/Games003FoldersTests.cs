/*
 * Each game is loaded by name through the inherited LoadGame, then driven with simulated clicks,
 * key presses, mouse positions and SendMessage calls that fire its Unity callbacks by hand, while
 * Host.Run and Host.Step advance time in fixed slices. The checks read the shared Score, the
 * overlay's text through Shown and the game-over panel through GameOver. Where a check reads the
 * overlay, a Host.Step usually comes first so the overlay can catch up with the score in the next
 * frame. FallingBlocks is one test body that three facts run for three scenes.
 */
using System.Linq;
using EyeYogaV2.Engine;
using StandIn.Player;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using SceneManager = EyeYogaV2.Engine.SceneManager;

namespace Program.Tests
{
    /// <summary>The games in the folders of 003: each loaded by SceneManager from the scene list and its prefab.</summary>
    public class Games003FoldersTests : GameTest
    {
        /// <summary>The game loaded by its name from the scene list, for the training type (0 tss ... 4 sjcj), with no session countdown.</summary>
        private static GameObject Play(string scene, int stage)
        {
            // No seed argument is passed here; FallingBlocks calls LoadGame itself when it needs
            // seed 7.
            return LoadGame(scene, stage, new TreatManager.AdjuectData(), 0);
        }

        /// <summary>
        /// activeInHierarchy is true only when the panel and all its parents are active, so a
        /// hidden overlay reads as not over.
        /// </summary>
        private static bool GameOver
        {
            get { return BVController.UI.GameOverPanel.activeInHierarchy; }
        }

        /// <summary>The score the overlay shows.</summary>
        private static string Shown
        {
            // The number is the Text on the second child of ScoreText; this throws if that child
            // or its Text is absent.
            get { return BVController.UI.ScoreText.transform.GetChild(1).GetComponent<Text>().text; }
        }

        [Fact]
        public void CountingAnimals()
        {
            // Stage 3 is the training type passed to LoadGame, as the Play summary numbers them.
            GameObject main = Play("countingtheanimals", 3);
            var game = main.GetComponent<Games_sjjx_011.MainAction>();
            int count = main.transform.Find("Animals").childCount;
            // The right answer is the button text equal to the number of children under "Animals";
            // any other text is wrong.
            Text right = game.answer_number.First(t => t.text == count.ToString());
            Text wrong = game.answer_number.First(t => t.text != count.ToString());
            Host.Click(right.transform.parent.gameObject);
            Assert.Equal(10, Score);
            Host.Click(wrong.transform.parent.gameObject);
            // The test expects 10 points for a right count and one point taken off for a wrong
            // one: 10 becomes 9.
            Assert.Equal(9, Score);
            // The game is expected to be over after 181 s of play in 0.5 s slices.
            Host.Run(181f, 0.5f);
            Assert.True(GameOver);
        }

        [Fact]
        public void LinkUp()
        {
            GameObject main = Play("lts_lianliankan", 2);
            var judge = lts_001.JudgeManager.Instance;
            var tiles = main.transform.Find("Board/Maps").GetComponentsInChildren<Scripts.Base.Fruit_lts_001>().ToList();
            // a is the first tile that has some other tile of the same Value that FindPath can
            // link to; b is that partner, so the pair is known to be linkable before any Select.
            var a = tiles.First(t => tiles.Any(u => u != t && u.Value == t.Value && judge.FindPath(t.X, t.Y, u.X, u.Y)));
            var b = tiles.First(u => u != a && u.Value == a.Value && judge.FindPath(a.X, a.Y, u.X, u.Y));
            var other = tiles.First(u => u.Value != a.Value);
            // The disparity is read before the mismatched pair, so the assertion checks that one
            // wrong pair adds GameParam.stereopsis exactly once.
            float disPix = BVController.changeDisPix;
            judge.Select(a);
            judge.Select(other);
            Assert.Equal(0, Score);
            Assert.Equal(disPix + GameParam.stereopsis, BVController.changeDisPix);
            judge.Select(a);
            judge.Select(b);
            Assert.Equal(5, Score);
            Host.Step(0.02f);
            // After a matched pair and one frame, the board holds two fewer children, so the test
            // expects the pair to be gone by then.
            Assert.Equal(tiles.Count - 2, main.transform.Find("Board/Maps").childCount);
            Host.Run(301f, 0.5f);
            Assert.True(GameOver);
        }

        [Fact]
        public void LinkUpPathHasAtMostTwoTurns()
        {
            Play("lts_lianliankan", 2);
            var judge = lts_001.JudgeManager.Instance;
            // A 4 x 3 board inside the empty ring: row 2 full, one gap at (2,1).
            lts_001.MapManager.TestMap = new int[6, 5];
            for (int x = 0; x < 6; x++)
                for (int y = 0; y < 5; y++)
                    lts_001.MapManager.TestMap[x, y] = x == 0 || y == 0 || x == 5 || y == 4 ? -1 : 7;
            lts_001.MapManager.TestMap[2, 2] = -1;
            Assert.True(judge.FindPath(1, 2, 3, 2));          // straight through the gap
            // The test expects 2 points for a straight link and 4 for one with two turns, so Path
            // holds both ends plus each corner.
            Assert.Equal(2, judge.Path.Count);
            // Row 1 between x 1 and 4 is filled, so the link has to go up to the empty ring at y 0
            // and come back down.
            Assert.True(judge.FindPath(1, 1, 4, 1));          // two turns over the top ring
            Assert.Equal(4, judge.Path.Count);
            Assert.False(judge.FindPath(2, 3, 3, 1));         // walled in: would need three turns
        }

        [Fact]
        public void Maze()
        {
            GameObject main = Play("maze", 3);
            var visualizer = main.GetComponentInChildren<Maze.MazeVisualizer>();
            // The cell size is set before Simple is clicked, so positions from GetWorldPosition
            // are compared using this size.
            visualizer.cellSize = 2;
            Host.Click(main.transform.Find("Canvas/SelectPanel/Simple").gameObject);
            // The maze data is read only after the level button is clicked.
            int[,] maze = main.GetComponentInChildren<Maze.MazeGenerator>().GetMazeData();
            Transform player = main.transform.Find("Player");
            Transform arrows = main.transform.Find("Canvas/Arrows");
            var dirs = new[] { ("Up", Vector2Int.up), ("Down", Vector2Int.down), ("Left", Vector2Int.left), ("Right", Vector2Int.right) };
            // The player starts at cell (1,1), so a step left would go into the border.
            Host.Click(arrows.Find("Left").gameObject);           // (0,1) is the outer wall: no step
            Assert.Equal(visualizer.GetWorldPosition(1, 1), player.position);
            // Walk the shortest way to the end (width-2, height-2), one arrow a step.
            var prev = new System.Collections.Generic.Dictionary<Vector2Int, Vector2Int>();
            var queue = new System.Collections.Generic.Queue<Vector2Int>();
            Vector2Int start = new Vector2Int(1, 1), end = new Vector2Int(maze.GetLength(0) - 2, maze.GetLength(1) - 2);
            queue.Enqueue(start);
            // The start maps to itself, which keeps it from being queued again and ends the walk
            // back.
            prev[start] = start;
            while (queue.Count > 0)
            {
                Vector2Int c = queue.Dequeue();
                foreach (var d in dirs)
                {
                    Vector2Int n = c + d.Item2;
                    // Neighbours are indexed without bounds checks, so this relies on the maze
                    // border holding no 0 cells.
                    if (maze[n.x, n.y] == 0 && !prev.ContainsKey(n)) { prev[n] = c; queue.Enqueue(n); }
                }
            }
            var path = new System.Collections.Generic.List<Vector2Int>();
            // The route is rebuilt from the end back to the start; if the end was never reached,
            // prev[c] throws.
            for (Vector2Int c = end; c != start; c = prev[c]) path.Insert(0, c);
            Vector2Int at = start;
            foreach (Vector2Int n in path)
            {
                // The button clicked is the one whose direction leads from the current cell to the
                // next cell on the route.
                Host.Click(arrows.Find(dirs.First(d => at + d.Item2 == n).Item1).gameObject);
                at = n;
                Assert.Equal(visualizer.GetWorldPosition(n.x, n.y), player.position);
            }
            Assert.Equal(path.Count.ToString(), BVController.UI.GuanKaText.transform.GetChild(1).GetComponent<Text>().text);
            // With integer division, 40 steps would give 240/5 + 460/5 = 48 + 92 = 140, and the
            // result is never below 20.
            Assert.Equal(System.Math.Max(20, 240 / 5 + (500 - path.Count) / 5), Score);
            Assert.True(GameOver);
        }

        [Fact]
        public void CardMemory()
        {
            GameObject main = Play("sjjx_002", 3);
            var cards = main.transform.Find("card1").GetComponentsInChildren<sjjx_002.Card>().ToList();
            var a = cards[0];
            var pair = cards.First(c => c != a && c.id == a.id);
            var other = cards.First(c => c.id != a.id);
            // Every turn waits 1.1 s before the card is clicked, and then one frame after it.
            System.Action<sjjx_002.Card> turn = c => { Host.Run(1.1f); c.SendMessage("OnMouseDown"); Host.Step(0.02f); };
            turn(a);
            turn(other);                                      // no pair: no points, both turn back
            Host.Run(1f);
            Assert.Equal(0, Score);
            // After the mismatch and one more second, isTurn is expected to be true on the first
            // card again.
            Assert.True(a.GetComponent<sjjx_002.TurnAnim>().isTurn);
            turn(a);
            turn(pair);
            Host.Step(0.02f);
            Assert.Equal(10, Score);
            // With 140 points on level 1 (the score carries over), Next goes one level on.
            var ui = sjjx_002.UIController.instance;
            // Setting the score to 140 directly puts level 1 at the score that the Next button
            // needs.
            ui.score = 140;
            Host.Step(0.02f);
            Host.Click(ui.btnNextLv.gameObject);
            Host.Run(0.5f);
            Assert.Equal(2, ui.lv);
            // Level 2 is expected to build exactly one child under "game2".
            Assert.Equal(1, main.transform.Find("game2").childCount);
            Host.Run(181f, 0.5f);
            Assert.True(GameOver);
        }

        /// <summary>
        /// A falling-block game, its overlay showing the score: after Start, with the arrow buttons,
        /// seed 7's first three pieces (I, J, L) laid flat side by side fill the bottom row, which
        /// clears for 10 points (one more Left at the wall changes nothing); then pieces dropped
        /// straight pile up to the spawn rows and end the game; its panel's Back leaves the game.
        /// </summary>
        private static void FallingBlocks(string scene, int stage)
        {
            // The fifth argument, 7, fixes the piece order that the layout below relies on.
            GameObject main = LoadGame(scene, stage, new TreatManager.AdjuectData(), 0, 7);
            Transform view = main.transform.Find("Ctrl/View");
            Assert.True(BVController.UI.ScoreText.activeInHierarchy);
            Assert.Equal("0", Shown);
            Host.Click(view.Find("Menu/BtnStart").gameObject);
            System.Action<string, int> press = (button, times) =>
            {
                for (int k = 0; k < times; k++)
                {
                    Assert.True(Host.Click(view.Find(button).gameObject));
                    Host.Step(0.02f);
                }
            };
            // The first piece goes four steps left, the second one step right and the third four
            // steps right; 21 Down presses then drop each piece to the bottom.
            foreach (var (button, times) in new[] { ("BtnLeft", 4), ("BtnRight", 1), ("BtnRight", 4) })
            {
                Host.Step(0.02f);
                press(button, times);
                press("BtnDown", 21);
            }
            Assert.Equal("10", Shown);
            Assert.DoesNotContain(Host.Logs, log => log.Key == LogType.Error);   // yd3d_002 counts the children of "main"
            // Drops continue one press at a time until the game ends, with a cap of 2000 so a game
            // that never ends fails the test.
            for (int k = 0; k < 2000 && !GameOver; k++) press("BtnDown", 1);
            Assert.True(GameOver);
            // The score is still 10 after the pile-up, so pieces dropped without clearing a row
            // add no points.
            Assert.Equal("10", Shown);
            Host.Click(BVController.UI.GameOverBtnBack);
            Assert.False(BVController.UI.gameObject.activeInHierarchy);
            Assert.True(SceneManager.mainscene_root.activeSelf);
        }

        [Fact]
        public void FallingBlocksSjcj004() { FallingBlocks("sjcj_004", 4); }

        [Fact]
        public void FallingBlocksWelroro() { FallingBlocks("tss_tetris", 0); }

        [Fact]
        public void FallingBlocksYd3d002() { FallingBlocks("rhs_tetris", 1); }

        [Fact]
        public void Match3()
        {
            // The random state is seeded before the load so the board, and with it the chosen
            // swaps, comes out the same each run.
            Random.InitState(3);
            GameObject main = Play("sjjx_012", 3);
            var board = main.GetComponentInChildren<sjjx_012.GameManager>();
            System.Func<sjjx_012.GameSweet[,]> grid = () =>
            {
                var g = new sjjx_012.GameSweet[board.xColumn, board.yRow];
                // Sweets that are being cleared are left out, so their cells stay null in the
                // returned grid.
                foreach (var s in board.GetComponentsInChildren<sjjx_012.GameSweet>().Where(s => !s.ClearedComponent.IsClearing)) g[s.X, s.Y] = s;
                return g;
            };
            System.Func<sjjx_012.GameSweet[,], int, int, sjjx_012.ColorSweet.ColorType> color = (g, x, y) =>
                x < 0 || y < 0 || x >= board.xColumn || y >= board.yRow ? sjjx_012.ColorSweet.ColorType.ANY : g[x, y].ColoredComponent.Color;
            System.Action<sjjx_012.GameSweet, sjjx_012.GameSweet> swap = (a, b) =>
            {
                a.SendMessage("OnMouseDown");
                b.SendMessage("OnMouseEnter");
                a.SendMessage("OnMouseUp");
                Host.Run(0.5f);
            };
            // Every pair and every line check is worked out from this snapshot taken before any
            // swap.
            var board0 = grid();
            // Every swap with the right-hand or lower neighbour, and whether it lines up three.
            var pairs = (from x in Enumerable.Range(0, board.xColumn) from y in Enumerable.Range(0, board.yRow)
                         from d in new[] { (1, 0), (0, 1) }
                         where x + d.Item1 < board.xColumn && y + d.Item2 < board.yRow
                         select (board0[x, y], board0[x + d.Item1, y + d.Item2])).ToList();
            System.Func<(sjjx_012.GameSweet, sjjx_012.GameSweet), bool> lines = p =>
            {
                // The snapshot is cloned and the two entries are exchanged, then every cell is
                // checked for three of a colour to the right or downward.
                var g = (sjjx_012.GameSweet[,])board0.Clone();
                g[p.Item1.X, p.Item1.Y] = p.Item2;
                g[p.Item2.X, p.Item2.Y] = p.Item1;
                return Enumerable.Range(0, board.xColumn).Any(x => Enumerable.Range(0, board.yRow).Any(y =>
                    color(g, x, y) == color(g, x + 1, y) && color(g, x, y) == color(g, x + 2, y) ||
                    color(g, x, y) == color(g, x, y + 1) && color(g, x, y) == color(g, x, y + 2)));
            };
            var right = pairs.First(lines);
            var wrong = pairs.First(p => !lines(p));
            swap(wrong.Item1, wrong.Item2);                   // no line: the swap is undone
            Assert.Equal("0", Shown);
            Assert.True(BVController.UI.TimeText.activeInHierarchy);
            // After the swap is undone, the first sweet is back at its own X and Y.
            Assert.Equal(wrong.Item1, grid()[wrong.Item1.X, wrong.Item1.Y]);
            swap(right.Item1, right.Item2);
            Assert.True(Score >= 3);
            Assert.Equal(Score.ToString(), Shown);
            var after = grid();
            for (int x = 0; x < board.xColumn; x++)
                for (int y = 0; y < board.yRow; y++)
                {
                    Assert.NotNull(after[x, y]);                  // refilled, and no line left
                    // Only horizontal runs are checked after the refill.
                    Assert.False(color(after, x, y) == color(after, x + 1, y) && color(after, x, y) == color(after, x + 2, y));
                }
            Host.Run(181f, 0.5f);
            Assert.True(GameOver);
        }

        [Fact]
        public void AnimalToPen()
        {
            GameObject main = Play("tss_kuangtaodongwu", 0);
            var game = main.GetComponent<prinotra.ktdw>();
            System.Action<bool> confirm = over =>
            {
                // OnTriggerStay is sent with a null collider to set up the overlap before Space is
                // pressed; with false, nothing is sent and the press misses.
                if (over) main.GetComponentInChildren<prinotra.TriggerDecide>().SendMessage("OnTriggerStay", (Collider)null);
                Host.PressKey(KeyCode.Space);
                Host.Run(1.6f);
            };
            // The test expects a miss at 0 to stay at 0, each hit to add 2 (six hits give 12), and
            // a later miss to take off 1.
            confirm(false);                                   // a miss at 0 stays 0
            Assert.Equal(0, Score);
            var pens = new System.Collections.Generic.HashSet<string>();
            for (int i = 0; i < 6; i++)
            {
                confirm(true);
                pens.Add(main.GetComponentInChildren<prinotra.TriggerDecide>().name);
            }
            Assert.Equal(12, Score);
            Assert.Equal(2, pens.Count);                      // both animal and pen pairs come up
            confirm(false);
            Assert.Equal(11, Score);
            Host.Run(181f, 0.5f);
            Assert.True(GameOver);
        }

        [Fact]
        public void MovingE()
        {
            GameObject main = Play("sjjx_017", 3);
            var e = main.GetComponentInChildren<sjjx_017.E3_017>();
            // The button path is built from the enum name, for example "Canvas/BtnUp".
            System.Func<sjjx_017.Arrow, string> btn = a => "Canvas/Btn" + a;
            Host.Click(main.transform.Find(btn(e.arrow)).gameObject);
            Host.Run(0.04f);
            // A right arrow is expected to show 5, and a wrong one then drops the shown score to
            // 4.
            Assert.Equal("5", Shown);
            Assert.True(BVController.UI.TimeText.activeInHierarchy);
            var miss = new[] { sjjx_017.Arrow.Up, sjjx_017.Arrow.Down, sjjx_017.Arrow.Left, sjjx_017.Arrow.Right }.First(a => a != e.arrow);
            Host.Click(main.transform.Find(btn(miss)).gameObject);
            Host.Run(0.04f);
            Assert.Equal("4", Shown);
            Host.Run(181f, 0.5f);
            Assert.True(GameOver);
        }

        [Fact]
        public void EChart()
        {
            GameObject main = Play("sjjx_016", 3);
            Host.Step(0.02f);
            string[] arrows = { "Up", "Left", "Down", "Right" };       // the facing a symbol's name gives
            Transform page = main.transform.Find("Canvas/Page");
            // Each symbol's child name is parsed as an index into arrows, so the matching button
            // is the one named after that direction.
            Host.Click(main.transform.Find("Canvas/Btn" + arrows[int.Parse(page.GetChild(0).name)]).gameObject);
            Host.Step(0.02f);
            Assert.Equal(2, Score);
            // Adding 1 modulo 4 always picks a direction different from the right one, so this
            // click is a miss that takes 2 down to 1.
            Host.Click(main.transform.Find("Canvas/Btn" + arrows[(int.Parse(page.GetChild(1).name) + 1) % 4]).gameObject);
            Host.Step(0.02f);
            Assert.Equal(1, Score);
            Host.Run(181f, 0.5f);
            Assert.True(GameOver);
        }

        [Fact]
        public void RingToss()
        {
            GameObject main = Play("sjjx_shuzitaoquan", 3);
            var game = main.GetComponentInChildren<sjjx_005.NewGameController_sjjx_005>();
            var sticks = main.transform.Find("Sticks").GetComponentsInChildren<sjjx_005.Sticks_sjjx_005>();
            // pick(true) returns the stick whose label equals game.result, and pick(false) returns
            // the first stick whose label does not.
            System.Func<bool, sjjx_005.Sticks_sjjx_005> pick = right => sticks.First(s => (s.transform.GetChild(0).GetComponent<TextMesh>().text == game.result.ToString()) == right);
            pick(false).SendMessage("OnMouseDown");
            Host.Run(2.1f);
            Assert.Equal(0, Score);
            for (int round = 1; round <= 10; round++)                // ten right answers reach 100: the game is won
            {
                pick(true).SendMessage("OnMouseDown");
                Assert.Equal(round * 10, Score);
                Host.Run(2.1f);
            }
            Assert.True(GameOver);
        }

        [Fact]
        public void AddSubtract()
        {
            GameObject main = Play("sjjx_004", 3);
            var game = main.GetComponentInChildren<sjjx_004.GameController>();
            var answers = main.transform.Find("anList").GetComponentsInChildren<sjjx_004.Decides>();
            // OnMouseDown is called directly on the Decides component instead of through
            // SendMessage.
            answers.First(a => a.t.text != game.result.ToString()).OnMouseDown();
            Host.Run(1.6f);
            Assert.Equal(0, Score);
            answers.First(a => a.t.text == game.result.ToString()).OnMouseDown();
            Assert.Equal(10, Score);
            Host.Run(190f, 0.2f);                             // the clock counts fixed steps of 0.02
            Assert.True(GameOver);
        }

        [Fact]
        public void FrogCrossesRiver()
        {
            GameObject main = Play("lts_qingwaguohe", 2);
            // Single() throws unless exactly one player component exists under the game.
            System.Func<Collider> ball = () => main.GetComponentsInChildren<lts_006.PLayerController>().Single().GetComponent<Collider>();
            float y = ball().transform.position.y;
            Host.Click(main.transform.Find("Canvas/BtnUp").gameObject);
            Host.Step(0.02f);
            // The test expects one Up press to move the player 1.5 units up within one frame.
            Assert.Equal(y + 1.5f, ball().transform.position.y, 3);
            main.transform.Find("Goal").SendMessage("OnTriggerEnter", ball());     // reached the far bank
            Host.Step(0.02f);
            Assert.Equal(10, Score);
            float disPix = BVController.changeDisPix;
            main.transform.Find("Water").SendMessage("OnTriggerStay", ball());     // fell in: a life and one step of disparity
            Host.Step(0.02f);
            Assert.Equal(disPix + GameParam.stereopsis, BVController.changeDisPix);
            // The lives are read from GuanKaText, and one fall is expected to leave 9 while the
            // score stays at 10.
            Assert.Equal("9", BVController.UI.GuanKaText.transform.GetChild(1).GetComponent<Text>().text);
            Assert.Equal(10, Score);
            Host.Run(181f, 0.2f);
            Assert.True(GameOver);
        }
    }
}
