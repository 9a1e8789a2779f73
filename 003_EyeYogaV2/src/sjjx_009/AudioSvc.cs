/*
 * Plays clip[index] on the UI source after stopping the current clip, with volume parsed from the
 * "Sound_Sound" setting, which defaults to "0".
 */
using UnityEngine;

namespace sjjx_009
{
    public class AudioSvc : MonoBehaviour
    {
        public AudioSource audioUI;
        public AudioClip[] clip;

        public void PlayAudio(int index)
        {
            audioUI.volume = float.Parse(Edata.GetData("Sound_Sound", "0"));
            audioUI.Stop();
            audioUI.clip = clip[index];            
            audioUI.Play();
        }

    }
}
