/*
 * Handles the game-over buttons. Restart logs the game record, zeroes the saved score and reloads
 * the scene at build index 0, while exit quits the application, which the editor ignores.
 */
using EyeYogaV2.Engine;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
namespace PinyinEggs
{
    public class GameOver : MonoBehaviour
    {
        private Button btnExit;
        void Start()
        {

        }

        /// <summary>
        /// 点击重新开始
        /// </summary>
        public void OnClickBtnRestart()
        {
            //onLine sjjxE record
            TreatManager.UpgameRecordLogInGame();      
            TreatManager.LastGameScore = 0;
            UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        }

        /// <summary>
        /// 点击退出
        /// </summary>
        void OnClickBtnExit()
        {
            Application.Quit();
        }
    }
}
