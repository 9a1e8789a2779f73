/*
 * Runs a 4×4 game of 2048. Arrow keys or a mouse swipe call Move, which slides and merges each row
 * or column toward the edge. When anything moved, Move adds one random tile, redraws, and ends the
 * game once no move is left. Refresh writes the board to cellTexts, keeps the best score in
 * PlayerPrefs, and sends the score to the host UI.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 2048 棋盘：方向键或滑动移动方块，相同数字合并得分，每次移动后随机出一个 2 或 4，不能再移动时结束
/// </summary>
public class GameController_2048 : MonoBehaviour
{
    public const int Size = 4;
    /// <summary>
    /// 16 个格子的文字，按行排列，第 0 行在最上面
    /// </summary>
    public Text[] cellTexts;
    /// <summary>
    /// A swipe counts only when the larger of its x or y travel reaches this many screen pixels.
    /// </summary>
    public float swipeDistance = 50f;   // 滑动多少像素算一次移动

    private int[,] board = new int[Size, Size];
    private int score;
    private bool isOver;
    private Vector3 mouseDownPos;
    private Text scoreText;
    private Text recordText;

    private int Record
    {
        get { return PlayerPrefs.GetInt("Record_2048", 0); }
        set { PlayerPrefs.SetInt("Record_2048", value); }
    }

    void Start()
    {
        // The score and record labels may be missing, so they are left null and skipped in
        // Refresh.
        Transform t = UIManager_2048.Instance.GetUIByName(NameManager_2048.PANEL_MAIN, NameManager_2048.TXT_SCORE);
        scoreText = t != null ? t.GetComponent<Text>() : null;
        t = UIManager_2048.Instance.GetUIByName(NameManager_2048.PANEL_MAIN, NameManager_2048.TXT_RECORD);
        recordText = t != null ? t.GetComponent<Text>() : null;
        Restart();
    }

    /// <summary>
    /// 重新开始：清空棋盘，出两个方块
    /// </summary>
    public void Restart()
    {
        // A fresh array, so no tiles from the last game remain.
        board = new int[Size, Size];
        score = 0;
        isOver = false;
        AddRandomTile();
        AddRandomTile();
        Refresh();
    }

    void Update()
    {
        if (isOver)
        {
            return;
        }
        // The else-if chain allows at most one key move per frame.
        if (Input.GetKeyDown(KeyCode.UpArrow)) Move(MoveDirection_2048.Up);
        else if (Input.GetKeyDown(KeyCode.DownArrow)) Move(MoveDirection_2048.Down);
        else if (Input.GetKeyDown(KeyCode.LeftArrow)) Move(MoveDirection_2048.Left);
        else if (Input.GetKeyDown(KeyCode.RightArrow)) Move(MoveDirection_2048.Right);

        if (Input.GetMouseButtonDown(0))
        {
            mouseDownPos = Input.mousePosition;
        }
        if (Input.GetMouseButtonUp(0))
        {
            // Measured from press to release. For example, d = (80, -30) gives a maximum of 80,
            // which is at least 50, and since |x| > |y| the move is Right. Equal travel on both
            // axes counts as vertical.
            Vector3 d = Input.mousePosition - mouseDownPos;
            if (Mathf.Max(Mathf.Abs(d.x), Mathf.Abs(d.y)) >= swipeDistance)
            {
                if (Mathf.Abs(d.x) > Mathf.Abs(d.y))
                    Move(d.x > 0 ? MoveDirection_2048.Right : MoveDirection_2048.Left);
                else
                    Move(d.y > 0 ? MoveDirection_2048.Up : MoveDirection_2048.Down);
            }
        }
    }

    /// <summary>
    /// 向一个方向移动，返回是否有方块移动
    /// </summary>
    public bool Move(MoveDirection_2048 dir)
    {
        if (isOver)
        {
            return false;
        }
        bool moved = false;
        for (int line = 0; line < Size; line++)
        {
            // 按移动方向取出一行（列），第 0 个是移动方向上最前面的格子
            Location_2048[] locs = new Location_2048[Size];
            int[] values = new int[Size];
            for (int k = 0; k < Size; k++)
            {
                switch (dir)
                {
                    case MoveDirection_2048.Left: locs[k] = new Location_2048(line, k); break;
                    case MoveDirection_2048.Right: locs[k] = new Location_2048(line, Size - 1 - k); break;
                    case MoveDirection_2048.Up: locs[k] = new Location_2048(k, line); break;
                    default: locs[k] = new Location_2048(Size - 1 - k, line); break;
                }
                values[k] = board[locs[k].RIndex, locs[k].CIndex];
            }

            // 挤紧并合并，每个方块一次移动只合并一次
            int[] result = new int[Size];
            int n = 0;
            for (int k = 0; k < Size; k++)
            {
                if (values[k] == 0) continue;
                if (n > 0 && result[n - 1] == values[k] && !merged[n - 1])
                {
                    result[n - 1] *= 2;
                    merged[n - 1] = true;
                    score += result[n - 1];
                }
                else
                {
                    result[n++] = values[k];
                }
            }
            // Reset after every line so the flags start false for the next one.
            System.Array.Clear(merged, 0, Size);

            for (int k = 0; k < Size; k++)
            {
                // The line counts as moved when any cell differs from before, whether by sliding
                // or by merging.
                if (result[k] != values[k]) moved = true;
                board[locs[k].RIndex, locs[k].CIndex] = result[k];
            }
        }

        // Nothing is added or redrawn for a move that changed nothing.
        if (moved)
        {
            UIManager_2048.Instance.sound.PlayOneShot(UIManager_2048.Instance.click);
            AddRandomTile();
            Refresh();
            // Checked after the new tile is placed, because that tile may fill the last empty
            // cell.
            if (!CanMove())
            {
                isOver = true;
                UIManager_2048.Instance.ShowResult();
            }
        }
        return moved;
    }

    /// <summary>
    /// A shared scratch buffer of per-slot merge flags, used by Move for each line.
    /// </summary>
    private bool[] merged = new bool[Size];

    /// <summary>
    /// A move exists if any cell is empty or equals its right or lower neighbour. Checking only
    /// those two covers every adjacent pair.
    /// </summary>
    private bool CanMove()
    {
        for (int r = 0; r < Size; r++)
        {
            for (int c = 0; c < Size; c++)
            {
                if (board[r, c] == 0) return true;
                if (c + 1 < Size && board[r, c] == board[r, c + 1]) return true;
                if (r + 1 < Size && board[r, c] == board[r + 1, c]) return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 在随机空格子出一个 2（九成）或 4
    /// </summary>
    private void AddRandomTile()
    {
        int empty = 0;
        foreach (int v in board)
        {
            if (v == 0) empty++;
        }
        if (empty == 0)
        {
            return;
        }
        // A uniform index among the empty cells. The loop below stops at that empty cell: with
        // pick = 2, the post-decrement reaches 0 on the third empty cell.
        int pick = Random.Range(0, empty);
        for (int r = 0; r < Size; r++)
        {
            for (int c = 0; c < Size; c++)
            {
                if (board[r, c] == 0 && pick-- == 0)
                {
                    // Nine in ten new tiles are 2, the rest 4.
                    board[r, c] = Random.value < 0.9f ? 2 : 4;
                    return;
                }
            }
        }
    }

    private void Refresh()
    {
        for (int r = 0; r < Size; r++)
        {
            for (int c = 0; c < Size; c++)
            {
                // cellTexts must hold 16 entries in row order, so cell (r, c) is at r * 4 + c.
                cellTexts[r * Size + c].text = board[r, c] == 0 ? "" : board[r, c].ToString();
            }
        }
        // The record is saved as soon as the score passes it, not only when the game ends.
        if (score > Record)
        {
            Record = score;
        }
        if (scoreText != null) scoreText.text = score.ToString();
        if (recordText != null) recordText.text = Record.ToString();
        UIManager_2048.Instance.GetUiAction().SetScoreText(score.ToString());
    }
}
