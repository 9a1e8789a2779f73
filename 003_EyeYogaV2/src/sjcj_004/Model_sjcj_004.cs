using UnityEngine;

namespace sjcj_004
{
    /// <summary>
    /// The board: a grid of MAX_COLUMNS x MAX_ROWS cells whose bottom-left cell sits at origin,
    /// one world unit per cell. Landed blocks fill cells; full rows are cleared for 10 points each
    /// and the rows above move down. A block left in the top rows (NORMAL_ROWS and above, where
    /// shapes spawn) ends the game.
    /// </summary>
    public class Model_sjcj_004 : MonoBehaviour
    {
        public const int NORMAL_ROWS = 20;
        public const int MAX_ROWS = 23;
        public const int MAX_COLUMNS = 10;
        public Vector2 origin = Vector2.zero;

        private Transform[,] map = new Transform[MAX_COLUMNS, MAX_ROWS];

        private int score = 0;
        private int highScore = 0;
        public int Score { get { return score; } }
        public int HighScore { get { return highScore; } }
        /// <summary>
        /// True when the last landing cleared rows, so the score texts need an update.
        /// </summary>
        public bool isDataUpdate = false;

        private void Awake()
        {
            highScore = PlayerPrefs.GetInt("HighScore_sjcj_004", 0);
        }

        /// <summary>
        /// Every block of the shape is inside the board and on an empty cell.
        /// </summary>
        public bool IsValidMapPosition(Transform t)
        {
            foreach (Transform child in t)
            {
                if (child.name == "Pivot") continue;
                Vector2 pos = child.position.Round() - origin;
                if (pos.x < 0 || pos.x >= MAX_COLUMNS || pos.y < 0 || pos.y >= MAX_ROWS) return false;
                if (map[(int)pos.x, (int)pos.y] != null) return false;
            }
            return true;
        }

        /// <summary>
        /// Puts the landed shape's blocks into the grid and clears the full rows; true if any.
        /// </summary>
        public bool PlaceShape(Transform t)
        {
            foreach (Transform child in t)
            {
                if (child.name == "Pivot") continue;
                Vector2 pos = child.position.Round() - origin;
                map[(int)pos.x, (int)pos.y] = child;
            }
            int count = 0;
            for (int y = 0; y < MAX_ROWS; y++)
            {
                if (IsRowFull(y))
                {
                    count++;
                    DeleteRow(y);
                    MoveDownRowsAbove(y + 1);
                    y--;
                }
            }
            isDataUpdate = count > 0;
            if (count > 0)
            {
                score += count * 10;
                if (score > highScore)
                {
                    highScore = score;
                    PlayerPrefs.SetInt("HighScore_sjcj_004", highScore);
                }
            }
            return count > 0;
        }

        private bool IsRowFull(int y)
        {
            for (int x = 0; x < MAX_COLUMNS; x++)
            {
                if (map[x, y] == null) return false;
            }
            return true;
        }

        private void DeleteRow(int y)
        {
            for (int x = 0; x < MAX_COLUMNS; x++)
            {
                Destroy(map[x, y].gameObject);
                map[x, y] = null;
            }
        }

        private void MoveDownRowsAbove(int row)
        {
            for (int y = row; y < MAX_ROWS; y++)
            {
                for (int x = 0; x < MAX_COLUMNS; x++)
                {
                    if (map[x, y] != null)
                    {
                        map[x, y - 1] = map[x, y];
                        map[x, y] = null;
                        map[x, y - 1].position += Vector3.down;
                    }
                }
            }
        }

        public bool IsGameOver()
        {
            for (int y = NORMAL_ROWS; y < MAX_ROWS; y++)
            {
                for (int x = 0; x < MAX_COLUMNS; x++)
                {
                    if (map[x, y] != null) return true;
                }
            }
            return false;
        }
    }
}
