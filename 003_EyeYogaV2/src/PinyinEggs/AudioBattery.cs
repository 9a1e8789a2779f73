/*
 * Plays interface click sounds and ambient sounds on two separate AudioSources. Each call loads
 * the clip from the asset bundle by path and sets the volume from the stored "Sound_Sound" setting
 * just before playing. StopAudio halts both sources and clears their clips.
 */
using UnityEngine;

namespace PinyinEggs
{
    public class AudioBattery : MonoBehaviour
    {
        public AudioSource uiClickAudio;
        public AudioSource surroundAudio;
        /// <summary>
        /// UI点击的音效
        /// </summary>
        public void UIClickAudio(string path)
        {
            // The setting is read again on every call, so a volume change takes effect on the next
            // sound; float.Parse throws if the stored text is not a number.
            uiClickAudio.volume = float.Parse(Edata.GetData("Sound_Sound", "0"));

            AudioClip clip = BundleUnit.LoadBundle<AudioClip>(path);
            uiClickAudio.clip = clip;
            if (uiClickAudio != null)
            {
                uiClickAudio.Play();
            }
            else
            {
                Debug.LogError("UI点击音效为空");
            }
        }
        /// <summary>
        /// 环境音效
        /// </summary>
        /// <param name="path"></param>
        public void SurroundAudio(string path)
        {
            surroundAudio.volume = float.Parse(Edata.GetData("Sound_Sound", "0"));
            surroundAudio.clip = BundleUnit.LoadBundle<AudioClip>(path);
            if (surroundAudio != null)
            {
                surroundAudio.Play();
            }
            else
            {
                Debug.LogError("环境音效为空");
            }
        }
        /// <summary>
        /// 停止播放
        /// </summary>
        public void StopAudio()
        {
            uiClickAudio.Stop();
            surroundAudio.Stop();
            uiClickAudio.clip = null;
            surroundAudio.clip = null;
        }
    }
}
