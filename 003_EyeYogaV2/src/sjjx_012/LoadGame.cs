/*
 * Button handlers that load the scene at build index 1 or quit the application.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

namespace sjjx_012
{
    public class LoadGame : MonoBehaviour
    {
        //开始游戏
        public void LoadTheGame()
        {
            SceneManager.LoadScene(1);
        }
        //退出游戏
        public void ExitGame()
        {
            Application.Quit();
        }
    }
}
