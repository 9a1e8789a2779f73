using System.Collections.Generic;
using UnityEngine;

namespace sjjx_012
{
    /// <summary>
    /// The match-3 board of xColumn x yRow sweets, row 0 at the top. Pressing a sweet and entering
    /// a neighbour swaps the two; the swap stays only when it lines up three or more sweets of one
    /// colour (or moves a colour-clear sweet), otherwise they move back. Lines are cleared, one
    /// point per sweet, the sweets above fall, new ones come in at the top, and new lines clear in
    /// turn. A line of four made by the swap leaves a row or column clear sweet where the moved
    /// sweet stands, five or more a colour-clear sweet. The round lasts gameTime seconds.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        public enum SweetsType
        {
            NORMAL,
            ROW_CLEAR,
            COLUMN_CLEAR,
            RAINBOWCANDY
        }

        public int xColumn = 9;
        public int yRow = 9;
        public float fillTime = 0.1f;
        public float gameTime = 180;
        public GameObject normalPrefab;
        public GameObject rowClearPrefab;
        public GameObject columnClearPrefab;
        public GameObject rainbowPrefab;

        private GameSweet[,] sweets;
        private GameSweet pressedSweet;
        private GameSweet enteredSweet;
        private int score;
        private float timer;
        private bool isOver;

        void Start()
        {
            timer = gameTime;
            BVController.UI.SetScoreText(score.ToString());
            sweets = new GameSweet[xColumn, yRow];
            for (int x = 0; x < xColumn; x++)
            {
                for (int y = 0; y < yRow; y++)
                {
                    // A colour that would complete a line with the two sweets left of it or above
                    // it is skipped, so the board starts without lines.
                    ColorSweet.ColorType color;
                    do
                    {
                        color = (ColorSweet.ColorType)Random.Range(0, (int)ColorSweet.ColorType.ANY);
                    } while (x >= 2 && ColorOf(x - 1, y) == color && ColorOf(x - 2, y) == color
                          || y >= 2 && ColorOf(x, y - 1) == color && ColorOf(x, y - 2) == color);
                    CreateSweet(x, y, SweetsType.NORMAL, color, CorrectPositon(x, y));
                }
            }
        }

        void Update()
        {
            if (isOver) return;
            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                timer = 0;
                isOver = true;
                UIController.instance.PlayLoseAudio();
                BVController.UI.OpenGameoverPanel("游戏结束");
            }
            BVController.UI.SetTimeText(((int)timer).ToString());
        }

        /// <summary>
        /// The world position of a cell: the board is centred on this object.
        /// </summary>
        public Vector3 CorrectPositon(int x, int y)
        {
            return new Vector3(transform.position.x - xColumn / 2f + x + 0.5f, transform.position.y + yRow / 2f - y - 0.5f, 0);
        }

        GameSweet CreateSweet(int x, int y, SweetsType type, ColorSweet.ColorType color, Vector3 position)
        {
            GameObject prefab = type == SweetsType.ROW_CLEAR ? rowClearPrefab : type == SweetsType.COLUMN_CLEAR ? columnClearPrefab : type == SweetsType.RAINBOWCANDY ? rainbowPrefab : normalPrefab;
            GameObject go = Instantiate(prefab, position, Quaternion.identity);
            go.transform.SetParent(transform);
            GameSweet sweet = go.GetComponent<GameSweet>();
            sweet.Init(x, y, this, type);
            if (sweet.CanColor())
            {
                sweet.ColoredComponent.SetColor(color);
            }
            sweets[x, y] = sweet;
            return sweet;
        }

        /// <summary>
        /// ANY stands for a cell that matches nothing: empty, or a sweet without a colour.
        /// </summary>
        ColorSweet.ColorType ColorOf(int x, int y)
        {
            GameSweet s = sweets[x, y];
            return s != null && s.CanColor() ? s.ColoredComponent.Color : ColorSweet.ColorType.ANY;
        }

        public void PressSweet(GameSweet sweet)
        {
            if (isOver) return;
            pressedSweet = sweet;
        }

        public void EnterSweet(GameSweet sweet)
        {
            enteredSweet = sweet;
        }

        public void ReleaseSweet()
        {
            if (pressedSweet != null && enteredSweet != null && IsFriend(pressedSweet, enteredSweet))
            {
                ExchangeSweets(pressedSweet, enteredSweet);
            }
            pressedSweet = null;
            enteredSweet = null;
        }

        bool IsFriend(GameSweet a, GameSweet b)
        {
            return Mathf.Abs(a.X - b.X) + Mathf.Abs(a.Y - b.Y) == 1;
        }

        void ExchangeSweets(GameSweet a, GameSweet b)
        {
            int ax = a.X, ay = a.Y, bx = b.X, by = b.Y;
            sweets[ax, ay] = b;
            sweets[bx, by] = a;
            List<GameSweet> lineA = LineAt(bx, by);
            List<GameSweet> lineB = LineAt(ax, ay);
            bool rainbow = a.Type == SweetsType.RAINBOWCANDY || b.Type == SweetsType.RAINBOWCANDY;
            if (lineA.Count == 0 && lineB.Count == 0 && !rainbow)
            {
                // No line: the swap is undone.
                sweets[ax, ay] = a;
                sweets[bx, by] = b;
                return;
            }
            a.MovedComponent.Move(bx, by, fillTime);
            b.MovedComponent.Move(ax, ay, fillTime);
            if (rainbow)
            {
                GameSweet r = a.Type == SweetsType.RAINBOWCANDY ? a : b;
                GameSweet other = r == a ? b : a;
                ClearColorSweet clear = (ClearColorSweet)r.ClearedComponent;
                clear.ClearColor = other.CanColor() ? other.ColoredComponent.Color : ColorSweet.ColorType.ANY;
                ClearSweet(r.X, r.Y);
            }
            ClearLine(lineA, a, bx, by);
            ClearLine(lineB, b, ax, ay);
            Fill();
        }

        /// <summary>
        /// The sweets of the line of three or more through (x, y), across and down; empty if none.
        /// </summary>
        List<GameSweet> LineAt(int x, int y)
        {
            List<GameSweet> result = new List<GameSweet>();
            ColorSweet.ColorType color = ColorOf(x, y);
            if (color == ColorSweet.ColorType.ANY) return result;
            List<GameSweet> row = new List<GameSweet> { sweets[x, y] };
            for (int i = x - 1; i >= 0 && ColorOf(i, y) == color; i--) row.Add(sweets[i, y]);
            for (int i = x + 1; i < xColumn && ColorOf(i, y) == color; i++) row.Add(sweets[i, y]);
            List<GameSweet> column = new List<GameSweet> { sweets[x, y] };
            for (int j = y - 1; j >= 0 && ColorOf(x, j) == color; j--) column.Add(sweets[x, j]);
            for (int j = y + 1; j < yRow && ColorOf(x, j) == color; j++) column.Add(sweets[x, j]);
            if (row.Count >= 3) result.AddRange(row);
            if (column.Count >= 3) result.AddRange(column.FindAll(s => !result.Contains(s)));
            return result;
        }

        /// <summary>
        /// Clears a line made by a swap; four or more leave a special sweet at the moved sweet's cell.
        /// </summary>
        void ClearLine(List<GameSweet> line, GameSweet moved, int x, int y)
        {
            if (line.Count == 0) return;
            ColorSweet.ColorType color = moved.CanColor() ? moved.ColoredComponent.Color : ColorSweet.ColorType.ANY;
            foreach (GameSweet s in line)
            {
                if (sweets[s.X, s.Y] == s)
                {
                    ClearSweet(s.X, s.Y);
                }
            }
            if (line.Count >= 5)
            {
                CreateSweet(x, y, SweetsType.RAINBOWCANDY, color, CorrectPositon(x, y));
            }
            else if (line.Count == 4)
            {
                bool across = line.TrueForAll(s => s.Y == y);
                CreateSweet(x, y, across ? SweetsType.ROW_CLEAR : SweetsType.COLUMN_CLEAR, color, CorrectPositon(x, y));
            }
        }

        /// <summary>
        /// Clears the sweet at (x, y) for one point; a special sweet's Clear clears more in turn.
        /// </summary>
        bool ClearSweet(int x, int y)
        {
            GameSweet s = sweets[x, y];
            if (s == null || !s.CanClear()) return false;
            sweets[x, y] = null;
            score++;
            BVController.UI.SetScoreText(score.ToString());
            s.ClearedComponent.Clear();
            return true;
        }

        public void ClearRow(int row)
        {
            for (int x = 0; x < xColumn; x++)
            {
                ClearSweet(x, row);
            }
        }

        public void ClearColumn(int column)
        {
            for (int y = 0; y < yRow; y++)
            {
                ClearSweet(column, y);
            }
        }

        public void ClearColor(ColorSweet.ColorType color)
        {
            for (int x = 0; x < xColumn; x++)
            {
                for (int y = 0; y < yRow; y++)
                {
                    if (color == ColorSweet.ColorType.ANY || ColorOf(x, y) == color)
                    {
                        ClearSweet(x, y);
                    }
                }
            }
        }

        /// <summary>
        /// Sweets fall into the empty cells below them, new ones come in from above the top row,
        /// and the lines this makes are cleared, until none are left.
        /// </summary>
        void Fill()
        {
            bool cleared = true;
            while (cleared)
            {
                for (int x = 0; x < xColumn; x++)
                {
                    int empty = yRow - 1;
                    for (int y = yRow - 1; y >= 0; y--)
                    {
                        if (sweets[x, y] == null) continue;
                        if (y != empty)
                        {
                            sweets[x, empty] = sweets[x, y];
                            sweets[x, y] = null;
                            sweets[x, empty].MovedComponent.Move(x, empty, fillTime);
                        }
                        empty--;
                    }
                    for (int y = empty; y >= 0; y--)
                    {
                        GameSweet s = CreateSweet(x, y, SweetsType.NORMAL, (ColorSweet.ColorType)Random.Range(0, (int)ColorSweet.ColorType.ANY), CorrectPositon(x, y - empty - 1));
                        s.MovedComponent.Move(x, y, fillTime);
                    }
                }
                cleared = false;
                for (int x = 0; x < xColumn; x++)
                {
                    for (int y = 0; y < yRow; y++)
                    {
                        foreach (GameSweet s in LineAt(x, y))
                        {
                            cleared |= ClearSweet(s.X, s.Y);
                        }
                    }
                }
            }
        }
    }
}
