/*
 * Forwards next/previous button presses to SelectDojoBackground.instance, except in the scene at
 * build index 0, where both methods do nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace QieShuiGuo
{
    public class UIDojoSelector : MonoBehaviour
    {
        public void RunChangeNext()
        {
            if (SceneManager.GetActiveScene().buildIndex != 0 )
            {
                SelectDojoBackground.instance.ChangeDojoBGNext();
            }
        }


        public void RunChangePrevious()
        {
            if (SceneManager.GetActiveScene().buildIndex != 0)
            {
                SelectDojoBackground.instance.ChangeDojoBGPrevious();
            }
        }
    }
}
