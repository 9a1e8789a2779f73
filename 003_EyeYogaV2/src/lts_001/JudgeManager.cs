namespace lts_001 {
    using System.Collections.Generic;
    using UnityEngine;
    using Scripts.Base;
    /// <summary>
    /// The link-up rule. A click selects a tile; a second tile of the same Value is removed with
    /// it when a line through empty cells of MapManager.TestMap (-1, the outer ring included)
    /// joins the two with at most two turns.
    /// </summary>
    public class JudgeManager : SingleTemplate_lts_001<JudgeManager>
    {
        /// <summary>
        /// Grid points of the last link, first tile, corners, second tile. DrawLine draws them.
        /// </summary>
        public List<Vector2Int> Path = new List<Vector2Int>();

        void Update()
        {
            if (NewController_lts_001.Instance == null || NewController_lts_001.Instance.isOver || !Input.GetMouseButtonDown(0))
                return;
            RaycastHit2D hit = Physics2D.Raycast(BVController.CurrentCamera.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (!hit)
                return;
            Fruit_lts_001 fruit = hit.collider.GetComponentInParent<Fruit_lts_001>();
            if (fruit != null)
                Select(fruit);
        }

        /// <summary>
        /// First click marks the tile; clicking it again unmarks it; a second tile is judged.
        /// </summary>
        public void Select(Fruit_lts_001 fruit)
        {
            NewController_lts_001.Instance.PlayAudio(NewController_lts_001.Instance.clickClip);
            GameObject prev = GameManager._INSTANCE.prevSelected;
            if (prev == null)
            {
                fruit.OnSelected(true);
                return;
            }
            // OnSelected(false) clears the marks of both tiles and the selection.
            fruit.OnSelected(false);
            if (prev == fruit.gameObject)
                return;
            Fruit_lts_001 first = prev.GetComponent<Fruit_lts_001>();
            CheckMap(first.X, first.Y, fruit.X, fruit.Y);
        }

        /// <summary>
        /// Judges the tiles at (x1,y1) and (x2,y2): a link removes both, scores and draws the line,
        /// anything else counts as wrong. (-1,-1,-1,-1) checks the board instead: tiles left with
        /// no pair that can be linked is a dead end.
        /// </summary>
        public void CheckMap(int x1, int y1, int x2, int y2)
        {
            if (x1 == -1)
            {
                List<Fruit_lts_001> fruits = Fruits();
                bool hasMove = false;
                for (int i = 0; i < fruits.Count && !hasMove; i++)
                {
                    for (int j = i + 1; j < fruits.Count && !hasMove; j++)
                    {
                        hasMove = fruits[i].Value == fruits[j].Value && FindPath(fruits[i].X, fruits[i].Y, fruits[j].X, fruits[j].Y);
                    }
                }
                Path.Clear();
                if (fruits.Count > 0 && !hasMove)
                {
                    NewController_lts_001.Instance.Siju();
                }
                return;
            }
            Fruit_lts_001 a = FruitAt(x1, y1);
            Fruit_lts_001 b = FruitAt(x2, y2);
            if (a != null && b != null && a != b && a.Value == b.Value && FindPath(x1, y1, x2, y2))
            {
                MapManager.TestMap[x1, y1] = -1;
                MapManager.TestMap[x2, y2] = -1;
                Destroy(a.gameObject);
                Destroy(b.gameObject);
                NewController_lts_001.Instance.PlayAudio(NewController_lts_001.Instance.correctClip);
                NewController_lts_001.Instance.ScoreAdd();
                NewController_lts_001.Instance.RightCounting();
                DrawLine.Instance.CreatLine();
                CheckMap(-1, -1, -1, -1);
            }
            else
            {
                NewController_lts_001.Instance.WrongCounting();
            }
        }

        List<Fruit_lts_001> Fruits()
        {
            List<Fruit_lts_001> list = new List<Fruit_lts_001>();
            foreach (Transform t in MapManager.Instance.Maps.transform)
            {
                Fruit_lts_001 f = t.GetComponent<Fruit_lts_001>();
                if (f != null && MapManager.TestMap[f.X, f.Y] != -1)
                    list.Add(f);
            }
            return list;
        }

        Fruit_lts_001 FruitAt(int x, int y)
        {
            return Fruits().Find(f => f.X == x && f.Y == y);
        }

        bool Empty(int x, int y)
        {
            return x >= 0 && y >= 0 && x < MapManager.TestMap.GetLength(0) && y < MapManager.TestMap.GetLength(1) && MapManager.TestMap[x, y] == -1;
        }

        /// <summary>
        /// A straight line: same row or column, every cell between the ends empty.
        /// </summary>
        bool Line(Vector2Int a, Vector2Int b)
        {
            if (a.x != b.x && a.y != b.y)
                return false;
            Vector2Int step = new Vector2Int(System.Math.Sign(b.x - a.x), System.Math.Sign(b.y - a.y));
            for (Vector2Int c = a + step; c != b; c += step)
            {
                if (!Empty(c.x, c.y))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// One turn from a to b through an empty corner.
        /// </summary>
        bool OneTurn(Vector2Int a, Vector2Int b, out Vector2Int corner)
        {
            corner = new Vector2Int(a.x, b.y);
            if (Empty(corner.x, corner.y) && Line(a, corner) && Line(corner, b))
                return true;
            corner = new Vector2Int(b.x, a.y);
            return Empty(corner.x, corner.y) && Line(a, corner) && Line(corner, b);
        }

        /// <summary>
        /// Finds a link of at most two turns and keeps it in Path.
        /// </summary>
        public bool FindPath(int x1, int y1, int x2, int y2)
        {
            Vector2Int a = new Vector2Int(x1, y1);
            Vector2Int b = new Vector2Int(x2, y2);
            Vector2Int corner;
            Path.Clear();
            if (Line(a, b))
            {
                Path.AddRange(new[] { a, b });
                return true;
            }
            if (OneTurn(a, b, out corner))
            {
                Path.AddRange(new[] { a, corner, b });
                return true;
            }
            // Two turns: leave a straight through empty cells, then one turn to b.
            Vector2Int[] dirs = { Vector2Int.up, Vector2Int.down, Vector2Int.left, Vector2Int.right };
            foreach (Vector2Int dir in dirs)
            {
                for (Vector2Int c = a + dir; Empty(c.x, c.y); c += dir)
                {
                    if (OneTurn(c, b, out corner))
                    {
                        Path.AddRange(new[] { a, c, corner, b });
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
