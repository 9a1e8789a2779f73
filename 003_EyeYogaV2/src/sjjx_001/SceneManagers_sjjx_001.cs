/*
 * Gives a button hook that loads a scene by name, replacing the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace sjjx_001
{
    public class SceneManagers_sjjx_001 : MonoBehaviour
    {
        public void GoScene(string sceneName) {
            SceneManager.LoadScene(sceneName);
        }
        public void GameOver() { 
            
        }
    }
}
