/*
 * Plays background music on one AudioSource and short effects (win, game over, click) on another,
 * keeping both volumes in step with the settings in BVController.UI.
 */
using UnityEngine;

namespace Dorbenix.DuiTuLianXian
{
    public class SoundManager : MonoBehaviour
    {
        [SerializeField]
        private AudioSource soundPlayer; //音效

        [SerializeField]
        private AudioSource bgmPlayer;   //背景音乐

        [SerializeField]
        private AudioClip bgmClip;   //背景音乐

        [SerializeField]
        private AudioClip winClip;

        [SerializeField]
        private AudioClip gameOverClip;

        [SerializeField]
        private AudioClip popClickClip;


        #region Update

        void Update()
        {
            // Volumes are reread from BVController.UI every frame, so a settings change applies at
            // once.
            soundPlayer.volume = BVController.UI.sound_sound;
            bgmPlayer.volume = BVController.UI.sound_music;
        }
        #endregion

        #region 背景音乐相关
        public void PlayBgmAudio()
        {
            bgmPlayer.clip = bgmClip;
            bgmPlayer.Play();
        }
        public void StopBgmAudio()
        {
            bgmPlayer.Stop();

        }
        #endregion

        public void PlayWinAudio()
        {
            // All effects share one source: setting a new clip and calling Play cuts off any
            // effect still playing.
            soundPlayer.clip = winClip;
            soundPlayer.Play();
        }

        public void PlayOverAudio()
        {
            soundPlayer.clip = gameOverClip;
            soundPlayer.Play();
        }

        public void PlayClickAudio()
        {
            soundPlayer.clip = popClickClip;
            soundPlayer.Play();
        }
    }
}
