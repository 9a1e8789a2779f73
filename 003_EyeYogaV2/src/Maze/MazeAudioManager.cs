/*
 * Holds a scene-wide reference to the maze's two audio sources. On Start it sets their volumes
 * from saved settings and starts the background music, and PlayAudioEffect plays one-shot effects
 * through the second source.
 */
using EyeYogaV2.Engine;
using UnityEngine;

namespace Maze
{
    public class MazeAudioManager : MonoBehaviour
    {
        public static MazeAudioManager Ins;

        public AudioSource bgAudioSource;
        public AudioSource audioSource;
        void Awake()
        {
            Ins = this;
        }

        void Start()
        {
            bgAudioSource.volume = float.Parse(Edata.GetData("Sound_BG", "0"));
            audioSource.volume = float.Parse(Edata.GetData("Sound_Sound", "0"));
            bgAudioSource.Play();
        }

        public void PlayAudioEffect(AudioClip audioClip)
        {
            audioSource.PlayOneShot(audioClip);
        }
    }
}
