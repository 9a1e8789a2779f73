/*
 * Opens and closes a rules panel. Opening pauses the game by setting Time.timeScale to 0 and the
 * parent GameRoot_017's pause flag; closing undoes both.
 */
using UnityEngine;

namespace sjjx_017
{
    public class BtnGuize_017 : MonoBehaviour
    {
        public GameObject gobg;
        public void BtnCloseGuize()
        {
            gobg.SetActive(false);
            Time.timeScale = 1;
            transform.parent.GetComponent<GameRoot_017>().isGamePause = false;
        }
        public void BtnGuize1()
        {
            gobg.SetActive(true);
            Time.timeScale = 0;
            transform.parent.GetComponent<GameRoot_017>().isGamePause = true;
        }
    }
}
