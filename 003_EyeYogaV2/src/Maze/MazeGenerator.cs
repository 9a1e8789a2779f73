/*
 * Builds a grid maze as an int array, where 1 is wall and 0 is passage. It uses a randomized
 * depth-first carve from cell (1,1) that steps two cells at a time and opens the wall between
 * them. After carving it forces the start and end cells open, hands the grid to a MazeVisualizer
 * if Start found one on the same object, and raises onMazeRegenerated. GameStart sets the size and
 * triggers generation, and the getters expose the grid and the fixed start and end corners.
 */
using System;
using UnityEngine;

namespace Maze
{
    public class MazeGenerator : MonoBehaviour
    {
        [Header("迷宫设置")]

        public int width = 31; // 迷宫宽度 - 推荐奇数
        public int height = 31; // 迷宫高度 - 推荐奇数

        private int[,] maze;
        private MazeVisualizer mazeVisualizer;

        public System.Action onMazeRegenerated;

        void Start()
        {
            mazeVisualizer = GetComponent<MazeVisualizer>();
        }

        public void GameStart(int setWidth, int setHeight)
        {
            width = setWidth;
            height = setHeight;
            // 生成初始迷宫
            GenerateMaze();
        }

        /// <summary>
        /// 生成迷宫
        /// </summary>
        /// <returns></returns>
        int[,] GenerateMaze()
        {
            // 确保迷宫尺寸为奇数
            if (width % 2 == 0) width++;
            // Even sizes are raised to the next odd number, so 30 becomes 31. Carving on odd
            // coordinates from 1 then reaches width-2 and leaves a full wall ring. The raised
            // value is also written back to the public fields.
            if (height % 2 == 0) height++;

            // 初始化迷宫数组
            maze = new int[width, height];

            // 用墙壁填充整个迷宫
            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    maze[x, y] = 1; // 1表示墙壁
                }
            }

            // 从起点开始生成迷宫
            CarvePassage(1, 1);

            // 确保起点和终点是可通行的
            maze[1, 1] = 0; // 起点
            // The end corner is opened here whether or not the carve reached it.
            maze[width - 2, height - 2] = 0; // 终点

            // 可视化迷宫
            if (mazeVisualizer != null)
            {
                // mazeVisualizer is assigned in Start, so a GameStart call that arrives before
                // Start skips drawing.
                mazeVisualizer.VisualizeMaze(maze);
            }

            // 触发重新生成事件
            onMazeRegenerated?.Invoke();

            return maze;
        }

        /// <summary>
        /// 递归生成迷宫路径
        /// </summary>
        void CarvePassage(int x, int y)
        {
            // 四个方向：上、右、下、左
            Vector2Int[] directions = new Vector2Int[]
            {
            new Vector2Int(0, 2),  // 上
            new Vector2Int(2, 0),  // 右
            new Vector2Int(0, -2), // 下
            new Vector2Int(-2, 0)  // 左
            };

            // 随机打乱方向
            ShuffleDirections(directions);

            // 尝试每个方向
            foreach (Vector2Int dir in directions)
            {
                // Each step moves two cells, so only odd coordinates are ever carved. On a 31 by
                // 31 grid that is 15 by 15 = 225 cells, which also bounds the recursion depth.
                int newX = x + dir.x;
                int newY = y + dir.y;

                // 检查新位置是否在边界内且未被访问
                if (newX > 0 && newX < width - 1 && newY > 0 && newY < height - 1 && maze[newX, newY] == 1)
                {
                    // 修建通道
                    maze[x + dir.x / 2, y + dir.y / 2] = 0; // 打通墙壁
                    maze[newX, newY] = 0; // 打通目标格子

                    // 递归处理新格子
                    CarvePassage(newX, newY);
                }
            }
        }

        /// <summary>
        /// 随机打乱方向数组
        /// </summary>
        /// <param name="directions"></param>
        void ShuffleDirections(Vector2Int[] directions)
        {
            for (int i = 0; i < directions.Length; i++)
            {
                // Fisher-Yates shuffle: the int overload of Random.Range excludes its max, so slot
                // i swaps with a random slot from i to the end.
                int randomIndex = UnityEngine.Random.Range(i, directions.Length);
                Vector2Int temp = directions[randomIndex];
                directions[randomIndex] = directions[i];
                directions[i] = temp;
            }
        }

        /// <summary>
        /// 获取当前迷宫数据
        /// </summary>
        public int[,] GetMazeData()
        {
            return maze;
        }

        /// <summary>
        /// 获取起点位置
        /// </summary>
        public Vector2Int GetStartPosition()
        {
            return new Vector2Int(1, 1);
        }

        /// <summary>
        /// 获取终点位置
        /// </summary>
        public Vector2Int GetEndPosition()
        {
            return new Vector2Int(width - 2, height - 2);
        }
    }
}
