/*
 * Plays a looping background clip, loaded from Resources by name, through one AudioSource on the
 * singleton's object.
 */
using UnityEngine;

namespace FENLETRA.YHB_Mono
{
    /// <summary>
    /// 背景音乐：按名字从 Resources 加载音乐并循环播放
    /// </summary>
    public class MainAudio : SingletonBase<MainAudio>
    {
        private AudioSource audioSource;

        public void PlayMusic(string clipName)
        {
            // The source is looked up once and cached, and one is added only when the object has
            // none.
            if (audioSource == null)
            {
                audioSource = GetComponent<AudioSource>();
                if (audioSource == null)
                {
                    audioSource = gameObject.AddComponent<AudioSource>();
                }
            }
            audioSource.clip = Resources.Load<AudioClip>(clipName);
            audioSource.loop = true;
            audioSource.Play();
        }
    }
}
