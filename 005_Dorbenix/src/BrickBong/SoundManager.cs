/*
 * Scene-wide audio player reached through the static Instance set in Awake. Awake plays the
 * background clip. Start then applies the music and effect volumes from CtrUI, so CtrUI.instance
 * must exist by then.
 */
using UnityEngine;

namespace BrickBong
{
    public class SoundManager : MonoBehaviour
    {
        public static SoundManager Instance;

        public AudioClip bgClip;

        public AudioSource activeEffect;
        public AudioSource activeBGM;

        private void Awake()
        {
            Instance = this;

            activeBGM.clip = bgClip;
            activeBGM.Play();
        }

        private void Start()
        {
            activeBGM.volume = CtrUI.instance.uiAction.sound_music;
            activeEffect.volume = CtrUI.instance.uiAction.sound_sound;
        }

        //************************************************SOUND FX*************************/
        public void PlayEffect(string effect)
        {
            activeEffect.loop = false;
            activeEffect.playOnAwake = false;
            // The clip is loaded by name from the Resources "Sounds" folder on every call.
            AudioClip clip = Resources.Load("Sounds/" + effect) as AudioClip;
            // PlayOneShot lets overlapping effects share one source.
            this.activeEffect.PlayOneShot(clip);
        } 
    }
}
