/*
 * Coordinates one maze round. GameStart clears the game-over flag, asks the generator to build a
 * maze of the given size and then starts the player. Regeneration events from the generator are
 * passed on to the player, and GameOver only logs and sets the flag.
 */
using UnityEngine;

namespace Maze
{
    public class MazeGameManager : MonoBehaviour
    {
        public static MazeGameManager Instance;

        public int DiffNum = 1;

        public MazePlayerController mazePlayer;
        public MazeGenerator mazeGenerator;
        public MazeUIManager mazeUIManager;

        /// <summary>
        /// Starts true so that nothing counts as in play until GameStart runs.
        /// </summary>
        public bool isGameOver = true;

        void Awake()
        {
            Instance = this;
        }

        void Start()
        {
            isGameOver = true;
            // The handler is removed again in OnDestroy, so the generator does not keep calling
            // into a destroyed manager.
            mazeGenerator.onMazeRegenerated += OnMazeRegenerated;
        }

        public void PlayerResPos()
        {
            mazePlayer.ResetPlayer();
        }

        public void GameStart(int width, int height)
        { 
            isGameOver = false;
            mazeGenerator.GameStart(width, height);
            mazePlayer.GameStart();
        }

        //按钮点击
        public void OnClickAwardBtn(Vector2Int pos)
        {
            mazePlayer.TryMove(pos);
        }

        public void GameOver(bool isWin)
        {
            Debug.Log(string.Format("todo...游戏胜利！isWin:{0}", isWin));
            isGameOver = true;
        }

        private void OnMazeRegenerated()
        {
            mazePlayer.OnMazeRegenerated();
        }
        void OnDestroy()
        {
            mazeGenerator.onMazeRegenerated -= OnMazeRegenerated;
        }
    }
}
