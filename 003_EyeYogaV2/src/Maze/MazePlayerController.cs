/*
 * Drives the maze player. It counts down a round time limit, turns WASD or arrow keys into
 * one-cell steps on the maze grid, and ends the round either on timeout or when the player reaches
 * the end cell. GameStart and ResetPlayer place the player on the generator's start cell, using
 * the visualizer's grid-to-world mapping. OnMazeRegenerated copies in the grid that TryMove
 * checks, so no move is accepted until it has run. Each accepted step updates the step counter,
 * the UI and the sound, then tests for a win. Both endings call MazeGameManager.GameOver and pass
 * a score to the UI and to TreatManager.LastGameScore.
 */
using EyeYogaV2.Engine;
using Maze;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;
using Random = System.Random;

namespace Maze
{
    public class MazePlayerController : MonoBehaviour
    {
        private float moveUnit = 1f;

        public MazeGenerator mazeGenerator;
        public MazeVisualizer mazeVisualizer;
        public AudioClip winClip;
        public AudioClip loseClip;
        public AudioClip moveClip;
        public AudioClip notMoceClip;
        /// <summary>
        /// Seconds left in the round. GameStart sets it to 240, and Update takes one off for each
        /// whole second until it reaches 0, which ends the round as a loss.
        /// </summary>
        public int remainingTime = 240;
        // 移动控制
        private Vector3 targetWorldPosition;
        private bool isMoving = false;
        /// <summary>
        /// Grid indexed [x, y], where 0 is a walkable cell and any other value blocks. It is null
        /// until OnMazeRegenerated runs, and TryMove refuses every move while it is null.
        /// </summary>
        private int[,] mazeData;

        // 在迷宫网格中的当前位置
        private Vector2Int currentGridPosition;
        private Vector2Int targetGridPosition;

        /// <summary>
        /// Accumulates frame time. Once it reaches one second, Update resets it to 0, so any
        /// fraction past the second is dropped.
        /// </summary>
        private float timer = 0f;

        /// <summary>
        /// Count of accepted steps this round. In the win score it is subtracted from the
        /// difficulty bonus before the division by 5.
        /// </summary>
        private int buShuCount = 0;

        private int userScore = 0;

        public void GameStart()
        {
            // Resets timer, steps and score for a new round. The maze grid is not loaded here, so
            // OnMazeRegenerated must also have run before moves are accepted.
            remainingTime = 240;
            // 游戏开始
            if (timer != 0)
            {
                timer = 0;
            }
            if (buShuCount != 0)
            {
                buShuCount = 0;
            }

            if (userScore != 0)
            {
                userScore = 0;
            }
            // 初始化玩家位置
            currentGridPosition = mazeGenerator.GetStartPosition();
            targetGridPosition = currentGridPosition;
            // 通过 mazeVisualizer 计算出世界坐标并设置玩家位置
            transform.position = mazeVisualizer.GetWorldPosition(currentGridPosition.x, currentGridPosition.y);
            targetWorldPosition = transform.position;

            Debug.Log($"玩家初始位置 - 网格: {currentGridPosition}, 世界坐标: {transform.position}");
        }

        void Update()
        {
            // Once MazeGameManager reports the game is over, the clock stops and input is no
            // longer read.
            if (!MazeGameManager.Instance.isGameOver)
            {
                if (remainingTime > 0)
                {
                    timer += Time.deltaTime;
                    if (timer >= 1)
                    {
                        remainingTime--;
                        timer = 0;
                        BVController.UI.SetTimeText(remainingTime.ToString());
                    }
                }
                else
                {
                    // Timeout ending: the score is fixed at 10 regardless of progress, and setting
                    // Time.timeScale to 0 stops scaled time.
                    MazeGameManager.Instance.GameOver(false);
                    MazeAudioManager.Ins.PlayAudioEffect(loseClip);
                    userScore = 10;
                    BVController.UI.SetScoreText(userScore.ToString());
                    
                    TreatManager.LastGameScore = userScore;
                        
                    BVController.UI.OpenGameoverPanel("游戏结束");
                    Time.timeScale = 0;
                }
                // 处理方向键输入
                HandleInput();
            }
        }

        private void HandleInput()
        {
            // Directions are checked in the order up, down, left, right, and only the first match
            // counts. GetKeyDown is true only on the frame the key is pressed, so holding a key
            // moves one cell.
            Vector2Int direction = Vector2Int.zero;
    
            // 使用WASD或方向键控制
            if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow))
            {
                direction = Vector2Int.up;
            }
            else if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow))
            {
                direction = Vector2Int.down;
            }
            else if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow))
            {
                direction = Vector2Int.left;
            }
            else if (Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow))
            {
                direction = Vector2Int.right;
            }

            // 如果有输入方向，尝试移动
            if (direction != Vector2Int.zero)
            {
                TryMove(direction);
            }
        }

        // 尝试移动到指定方向的单元格
        public void TryMove(Vector2Int direction)
        {
            // Moves are whole cells: the direction is added to the grid cell, not to a world
            // position.
            Vector2Int newPos = currentGridPosition + direction;

            if (mazeData == null)
            {
                Debug.LogWarning("迷宫数据未加载，无法移动！");
                return;
            }

            // Dimension 0 is x and dimension 1 is y, the same layout the visualizer draws. A step
            // off the grid only plays the blocked sound.
            if (newPos.x < 0 || newPos.x >= mazeData.GetLength(0) || newPos.y < 0 || newPos.y >= mazeData.GetLength(1))
            {
                Debug.Log($"无法移动至 ({newPos.x}, {newPos.y}) - 超出迷宫范围");
                MazeAudioManager.Ins.PlayAudioEffect(notMoceClip);
                return;
            }

            // 检查目标单元格是否是墙壁
            if (mazeData[newPos.x, newPos.y] == 0) // 0表示可通行
            {
                buShuCount++;
                BVController.UI.SetTitleAndValue3("步数：", buShuCount.ToString(), 2);
                MazeAudioManager.Ins.PlayAudioEffect(moveClip);
                // There is no animation: the player jumps straight to the new cell's world
                // position. Current and target cells are equal again before the win check runs.
                targetGridPosition = newPos;
                targetWorldPosition = mazeVisualizer.GetWorldPosition(targetGridPosition.x, targetGridPosition.y);
                // 更新玩家位置
                transform.position = targetWorldPosition;
                
                currentGridPosition = targetGridPosition;
                CheckWinCondition();
            }
            else
            {
                MazeAudioManager.Ins.PlayAudioEffect(notMoceClip);
            }
        }

        // 检查胜利条件
        void CheckWinCondition()
        {
            if (mazeGenerator == null)
                return;

            Vector2Int endPos = mazeGenerator.GetEndPosition();
            // 如果玩家已经到达终点
            if (currentGridPosition == endPos)
            {
                Debug.Log("? 恭喜你到达终点！游戏胜利！");
                MazeGameManager.Instance.GameOver(true);
                MazeAudioManager.Ins.PlayAudioEffect(winClip);
                // Uses integer division throughout. For example, 200 s left, DiffNum 1 and 100
                // steps gives 200/5 + (500 - 100)/5 = 40 + 80 = 120. Each difficulty level adds
                // 500 to the bonus, and any result of 20 or less is set to 20.
                userScore = remainingTime / 5 + (MazeGameManager.Instance.DiffNum * 500 - buShuCount) / 5;
                if (userScore <= 20)
                {
                    userScore = 20;
                }

                BVController.UI.SetScoreText(userScore.ToString());
                TreatManager.LastGameScore = userScore;
                BVController.UI.OpenGameoverPanel("游戏结束");
            }
        }

        // 允许外部在游戏开始或重开后重置玩家位置
        public void ResetPlayer()
        {
            // Puts the player back on the start cell without touching the time, step count or
            // score.
            if (mazeGenerator != null)
            {
                currentGridPosition = mazeGenerator.GetStartPosition();
                targetGridPosition = currentGridPosition;
                transform.position = mazeVisualizer.GetWorldPosition(currentGridPosition.x, currentGridPosition.y);
                targetWorldPosition = transform.position;
                Debug.Log($"玩家重置 - 网格: {currentGridPosition}, 世界坐标: {transform.position}");
            }
        }

        // 提供一个公开方法，当 MazeGameManager 请求更新玩家迷宫位置时，重新获取 mazeData
        public void OnMazeRegenerated()
        {
            if (mazeGenerator != null)
            {
                // 获取并保存最新的迷宫数据
                moveUnit = mazeVisualizer.cellSize;
                // Stores the generator's current grid for TryMove's bounds and wall checks.
                mazeData = mazeGenerator.GetMazeData(); 
                Debug.Log("玩家控制器已更新迷宫数据");

                isMoving = true;
            }
        }
    }
}
