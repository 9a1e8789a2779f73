/*
 * Builds the visible maze from an [x, y] grid as children of this transform, centred on the world
 * origin, and converts grid cells to world positions for the player. Cells equal to 1 get a wall
 * instance and all other cells get nothing drawn. The end cell also gets a red-tinted copy of the
 * wall prefab. VisualizeMaze and GetWorldPosition share the same centring formula, so walls and
 * player line up when both see the same grid size and cellSize. The MazeGenerator on the same
 * GameObject supplies the start, end and grid. It is looked up in Start, so both public calls need
 * Start to have run first.
 */
using UnityEngine;
using Maze;

namespace Maze
{
    /// <summary>
    /// 迷宫可视化模块（Sprite版）
    /// </summary>
    public class MazeVisualizer : MonoBehaviour
    {
        [Header("格子大小")]
        public float cellSize = 1f;
        [Header("迷宫可视化设置")]
        public GameObject wallPrefab;

        private MazeGenerator mazeGenerator;

        void Start()
        {
            mazeGenerator = GetComponent<MazeGenerator>();
        }

        // 根据迷宫数据生成可视化迷宫
        public void VisualizeMaze(int[,] mazeData)
        {
            // Destroys the previous walls and markers first, so repeated calls do not stack mazes.
            ClearMaze();

            int width = mazeData.GetLength(0);
            int height = mazeData.GetLength(1);

            // 计算迷宫尺寸和中心偏移
            Vector3 centerOffset = new Vector3(
                -(width - 1) * cellSize / 2f,
                -(height - 1) * cellSize / 2f,
                0
            );

            // The offset puts the grid's middle at the origin. With width 35 and cellSize 1 it is
            // -17, so column 0 sits at x = -17 and column 34 at x = 17.
            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    // 计算当前单元格的位置
                    Vector3 position = new Vector3(
                        x * cellSize + centerOffset.x,
                        y * cellSize + centerOffset.y,
                        0
                    );

                    // 根据数据创建墙壁或路径
                    if (mazeData[x, y] == 1) // 墙壁
                    {
                        CreateWall(position);
                    }
                    else // 路径
                    {
                        CreatePath(position);
                    }

                    // 标记起点和终点
                    Vector2Int start = mazeGenerator.GetStartPosition();
                    Vector2Int end = mazeGenerator.GetEndPosition();
                
                    // The start cell gets no visible marker because CreateStartPoint is empty. The
                    // end check is only reached when the cell is not the start.
                    if (x == start.x && y == start.y)
                    {
                        CreateStartPoint(position);
                    }
                    else if (x == end.x && y == end.y)
                    {
                        CreateEndPoint(position);
                    }
                }
            }

            Debug.Log($"迷宫已生成，中心位于: {Vector3.zero}");
        }

        // 创建墙壁
        void CreateWall(Vector3 position)
        {
            if (wallPrefab != null)
            {
                // 实例化预制体
                GameObject wall = Instantiate(wallPrefab, position, Quaternion.identity);
                // Parenting each wall under this transform is what lets ClearMaze find and remove
                // it later.
                wall.transform.parent = this.transform;
                wall.SetActive(true);
                
                // 设置预制体的缩放以匹配单元格大小
                wall.transform.localScale = Vector3.one * cellSize;

                // 设置墙壁名称便于调试
                wall.name = $"Wall_{position.x}_{position.y}";
            }
        }

        // 创建路径（路径不可见，只显示墙壁）
        void CreatePath(Vector3 position)
        {
        }

        // 创建起点标记
        void CreateStartPoint(Vector3 position)
        {
        }

        // 创建终点标记
        void CreateEndPoint(Vector3 position)
        {
            if (wallPrefab != null)
            {
                // 实例化预制体
                GameObject wall = Instantiate(wallPrefab, position, Quaternion.identity);
                wall.transform.parent = this.transform;
                wall.SetActive(true);
                
                // 设置预制体的缩放以匹配单元格大小
                wall.transform.localScale = Vector3.one * cellSize;
                
                // Expects the prefab to carry a SpriteRenderer. The red tint is what sets the end
                // marker apart from the walls.
                SpriteRenderer spriteRenderer = wall.GetComponent<SpriteRenderer>();
                spriteRenderer.color = Color.red; // 将终点标记为红色

                // 设置墙壁名称便于调试
                wall.name = $"Wall_{position.x}_{position.y}";
            }
        }

        // 清除现有迷宫
        public void ClearMaze()
        {
            // 销毁所有子对象
            for (int i = transform.childCount - 1; i >= 0; i--)
            {
                // Walks from the last child down, because DestroyImmediate removes each child at
                // once and shifts the indices of the children after it.
                DestroyImmediate(transform.GetChild(i).gameObject);
            }
        }

        // 获取世界坐标（供玩家移动使用）
        public Vector3 GetWorldPosition(int x, int y)
        {
            // Repeats VisualizeMaze's centring using the generator's current grid size, so each
            // cell maps to the spot where it was drawn.
            int width = mazeGenerator.GetMazeData().GetLength(0);
            int height = mazeGenerator.GetMazeData().GetLength(1);
            Vector3 centerOffset = new Vector3(
                -(width - 1) * cellSize / 2f,
                -(height - 1) * cellSize / 2f,
                0
            );

            return new Vector3(
                x * cellSize + centerOffset.x,
                y * cellSize + centerOffset.y,
                0
            );
        }
    }
}
