/*
 * Singleton that opens the game-over panel and plays clip at the main camera at the sound volume.
 * It also forwards LevelUp and ReStart to GameAction.Instance.
 */
using UnityEngine;

namespace YiBiLianXian
{
    public class GameLevelUp : MonoBehaviour
    {

        public static GameLevelUp Instance;
        private void Awake()
        {
            Instance = this;
        }

        public AudioClip clip;
        internal void Over()
        {
            BVController.UI.OpenGameoverPanel("游戏结束");
            AudioSource.PlayClipAtPoint(clip, Camera.main.transform.position, (BVController.UI.sound_sound));

        }

        public void LevelUp()
        {
            GameAction.Instance.LevelUp();
        }

        public void ReStart()
        {
            GameAction.Instance.ReStart();
        }
    }
}
