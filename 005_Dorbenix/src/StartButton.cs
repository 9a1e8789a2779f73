/*
 * Marks the first-time flow as started and saves it once, then loads the "Main" scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartButton : MonoBehaviour {

    public void StartGame()
    {
        if(PlayerData_Paoku.instance.ftueLevel == 0)
        {
            PlayerData_Paoku.instance.ftueLevel = 1;
            PlayerData_Paoku.instance.Save();
        }

        SceneManager.LoadScene("Main");
    }

}
