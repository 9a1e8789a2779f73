/*
 * Handles the rules-panel buttons. Opening the panel pauses the game by setting Time.timeScale to
 * 0, and closing it restores 1. Start sets the main camera's AudioSource volume from the Sound_BG
 * setting, parsed as a float.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GoldMiner
{
    public class BtnGuize_sjcj_001 : MonoBehaviour
    {
        public GameObject gobg;
        public void BtnCloseGuize()
        {
            gobg.SetActive(false);
            Time.timeScale = 1;
        }
        public void BtnGuize1()
        {
            gobg.SetActive(true);
            Time.timeScale = 0;
        }
        public void BtnExit()
        {
			Application.Quit();
        }
        public void Start()
        {
            Camera.main.GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_BG", "0"));
        }
    }
}
