using System.Collections.Generic;
using System.Linq;
using EyeYogaV2.Engine;
using StandIn.Player;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using SceneManager = EyeYogaV2.Engine.SceneManager;

namespace Program.Tests
{
    /// <summary>The games at the root of 005, second half: each loaded by SceneManager from the scene list and its prefab.</summary>
    public partial class Games005RootTests : GameTest
    {
        /// <summary>
        /// The host's part: the start scene's resident objects (no boot), the training type (0 tss
        /// ... 4 sjcj) with its check data already fetched, the scene list read, then the game
        /// loaded by its name as the game list loads it.
        /// </summary>
        internal static GameObject Play(string scene, int stage, int seed = 6)
        {
            // A training session long enough for any game's own end.
            return LoadGame(scene, stage, new TreatManager.AdjuectData(), 3600, seed, 2);
        }


        internal static new int Score
        {
            get { return TreatManager.LastGameScore; }
        }

        internal static bool GameOver
        {
            get { return BVController.UI.GameOverPanel.activeSelf; }
        }

        /// <summary>The score slot of the overlay.</summary>
        private static string Overlay
        {
            get { return BVController.UI.ScoreText.transform.GetChild(1).GetComponent<Text>().text; }
        }

        /// <summary>The level slot of the overlay.</summary>
        private static string OverlayLevel
        {
            get { return BVController.UI.GuanKaText.transform.GetChild(1).GetComponent<Text>().text; }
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

        private static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(target);
        }

        /// <summary>A collision handler called as the physics engine would.</summary>
        private static void Touch(Component self, string handler, GameObject other)
        {
            if (handler.EndsWith("2D"))
            {
                self.SendMessage(handler, handler.StartsWith("OnTrigger") ? (object)other.GetComponent<Collider2D>() : Host.MakeCollision2D(other.GetComponent<Collider2D>()));
            }
            else
            {
                self.SendMessage(handler, Host.MakeCollision(other.GetComponent<Collider>()));
            }
        }

        /// <summary>The mouse over a world point as the game's camera shows it.</summary>
        private static void MouseAt(Vector3 world)
        {
            Host.SetMousePosition(BVController.CurrentCamera.WorldToScreenPoint(world));
        }

        /// <summary>The 2048 board as its tile texts show it (0 for an empty tile).</summary>
        private static int[] Board(GameController_2048 board)
        {
            return board.cellTexts.Select(t => t.text == "" ? 0 : int.Parse(t.text)).ToArray();
        }

        [Fact]
        public void Game2048()
        {
            GameObject main = Play("game_2048", 3, 7);
            GameController_2048 board = main.GetComponentInChildren<GameController_2048>();
            Assert.Equal(2, Board(board).Count(v => v != 0));
            // A move that merges adds the merged value; every move adds a tile, until no move is left.
            KeyCode[] keys = { KeyCode.LeftArrow, KeyCode.UpArrow, KeyCode.RightArrow, KeyCode.DownArrow };
            for (int i = 0; i < 3000 && !GameOver; i++)
            {
                Host.PressKey(keys[i % 4]);
            }
            Assert.True(GameOver);
            Assert.True(main.transform.Find("Canvas/FloatWin").gameObject.activeSelf);
            Assert.Equal(Board(board).Count(v => v != 0), 16);
            Assert.True(Score >= 16);
            Assert.Equal(Score.ToString(), main.transform.Find("Canvas/PanelMain/TextScore").GetComponent<Text>().text);
        }

        [Fact]
        public void Minesweeper()
        {
            GameObject main = Play("saolei", 3, 3);
            Host.Run(0.1f);
            Saolei_Element[,] cells = main.GetComponentInChildren<Saolei_GameManager>().elementArray;
            Saolei_Element safe = cells.Cast<Saolei_Element>().First(e => !e.isBomb && Neighbours(cells, e) > 0);
            Saolei_Element bomb = cells.Cast<Saolei_Element>().First(e => e.isBomb);
            // A flag opens nothing; a safe numbered cell opens and scores one.
            bomb.OnRightClick();
            Assert.Equal("红旗", bomb.ThisSpriteRenderer.sprite.name);
            Host.Click(bomb.gameObject);
            Assert.Equal(0, Score);
            Host.Click(safe.gameObject);
            Assert.Equal(1, Score);
            Assert.Equal(Neighbours(cells, safe).ToString(), safe.ThisSpriteRenderer.sprite.name);
            // Unflagged, the mine ends the game.
            bomb.OnRightClick();
            bomb.OnLeftClick();
            Assert.True(GameOver);
            Assert.Equal("您输了", main.GetComponentInChildren<Saolei_Float>().Message.text);
        }

        private static int Neighbours(Saolei_Element[,] cells, Saolei_Element e)
        {
            int x = Mathf.RoundToInt(e.transform.localPosition.x), y = Mathf.RoundToInt(e.transform.localPosition.y), n = 0;
            for (int i = x - 1; i <= x + 1; i++)
                for (int j = y - 1; j <= y + 1; j++)
                    if (i >= 0 && j >= 0 && i < cells.GetLength(0) && j < cells.GetLength(1) && cells[i, j].isBomb) n++;
            return n;
        }

        [Fact]
        public void BubbleShooter()
        {
            GameObject main = Play("paopaolong", 0, 5);
            PPLBubbleManager game = main.GetComponent<PPLBubbleManager>();
            PPLBubbleGrid grid = main.GetComponent<PPLBubbleGrid>();
            // Input is taken from 0.5 s on.
            Host.Run(0.6f);
            Assert.True(grid.Count > 0);
            // Shots fan out over the board. One that sticks scores nothing; one that makes a run of
            // three or more of its colour pops the run (10 each) and drops what hung from it (20 each).
            bool stuck = false, popped = false;
            for (int shot = 0; shot < 100 && !GameOver; shot++)
            {
                int count = grid.Count, score = Score, level = PPLSingleton<PPLLevels>.Instance.current;
                Host.SetMousePosition(new Vector3(960 + (shot % 5 - 2) * 150, 1000, 0));
                Host.PressKey(KeyCode.Mouse0);
                Assert.True(Host.RunUntil(() => GameOver || !Get<bool>(game, "_fired"), 3f));
                if (GameOver || PPLSingleton<PPLLevels>.Instance.current != level)
                {
                    continue;
                }
                int removed = count + 1 - grid.Count, dropped = (Score - score - 10 * removed) / 10;
                stuck |= removed == 0;
                popped |= removed > 0;
                Assert.Equal(removed == 0 ? score : score + 10 * (removed - dropped) + 20 * dropped, Score);
                Assert.True(removed == 0 || removed - dropped >= 3 && dropped >= 0);
            }
            Assert.True(stuck && popped);
            // The board reaching the compressor loses; the best score is kept.
            Assert.True(GameOver);
            Assert.Equal(Score.ToString(), Overlay);
            Assert.Equal(Score, PPLConstantData.HighestScore);
        }
    }
}
