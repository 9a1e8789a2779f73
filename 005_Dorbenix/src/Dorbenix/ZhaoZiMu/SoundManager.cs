/*
 * Plays this game's sounds through two AudioSources: bgmPlayer for background music and
 * soundPlayer for every effect. Their volumes follow the shared BVController.UI settings. Because
 * all effects share one source, starting a new effect replaces whatever effect is still sounding.
 */
using UnityEngine;

namespace Dorbenix.ZhaoZiMu
{
    /// <summary>
    /// 单词找不同音效管理
    /// </summary>
    public class SoundManager : MonoBehaviour
    {
        [SerializeField] private AudioSource soundPlayer;
        [SerializeField] private AudioSource bgmPlayer;
        [SerializeField] private AudioClip bgmClip;
        [SerializeField] private AudioClip rightClip;
        [SerializeField] private AudioClip winClip;
        [SerializeField] private AudioClip gameOverClip;
        [SerializeField] private AudioClip popClickClip;
        [SerializeField] private AudioClip woringClip;

        private void Update()
        {
            // Runs every frame, so a change in the settings applies even to clips that are already
            // playing.
            soundPlayer.volume = BVController.UI.sound_sound;
            bgmPlayer.volume = BVController.UI.sound_music;
        }

        /// <summary>
        /// 播放背景声音
        /// </summary>
        public void PlayBgmAudio()
        {
            bgmPlayer.clip = bgmClip;
            bgmPlayer.Play();
        }

        /// <summary>
        /// 停止背景声音
        /// </summary>
        public void StopBgmAudio()
        {
            bgmPlayer.Stop();
        }

        public void PlayRightAudio()
        {
            // Each effect method sets its clip on soundPlayer and then calls Play, which restarts
            // the source from the beginning of the new clip.
            soundPlayer.clip = rightClip;
            soundPlayer.Play();
        }

        public void PlayWinAudio()
        {
            soundPlayer.clip = winClip;
            soundPlayer.Play();
        }

        public void PlayOverAudio()
        {
            soundPlayer.clip = gameOverClip;
            soundPlayer.Play();
        }

        public void PlayWoringAudio()
        {
            soundPlayer.clip = woringClip;
            soundPlayer.Play();
        }

        public void PlayClickAudio()
        {
            soundPlayer.clip = popClickClip;
            soundPlayer.Play();
        }
    }
}
