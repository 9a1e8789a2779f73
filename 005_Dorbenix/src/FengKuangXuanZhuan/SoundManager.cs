/*
 * Plays the wheel game's effect clips as one-shot sounds through a lazily found or created
 * SoundManager. Each Play call goes through one gate: sound plays only while GameManager's soundOn
 * is set. The volume is the host UI's sound_sound value.
 */
namespace FengKuangXuanZhuan
{
    using UnityEngine;

    /// <summary>
    /// The wheel game's effects, played at the host's sound volume while the game's sound is on.
    /// </summary>
    public class SoundManager : MonoBehaviour
    {
        private static SoundManager instance;

        public AudioClip scoreClip;
        public AudioClip woringClip;
        public AudioClip gameOverClip;
        public AudioClip clickClip;

        /// <summary>
        /// The scene's SoundManager is found once and cached. A new bare one would have no clips
        /// assigned.
        /// </summary>
        public static SoundManager GetInstance()
        {
            if (instance == null)
            {
                instance = FindObjectOfType<SoundManager>();
                if (instance == null)
                {
                    instance = new GameObject("SoundManager").AddComponent<SoundManager>();
                }
            }
            return instance;
        }

        public void PlayScoreSound()
        {
            Play(scoreClip);
        }

        public void PlayWoringSound()
        {
            Play(woringClip);
        }

        public void PlayGameOverSound()
        {
            Play(gameOverClip);
        }

        public void PlayClickSound()
        {
            Play(clickClip);
        }

        private void Play(AudioClip clip)
        {
            if (GameManager.Instance.soundOn)
            {
                // PlayClipAtPoint makes a temporary source at BVController.ZERO's position that
                // removes itself when the clip ends.
                AudioSource.PlayClipAtPoint(clip, BVController.ZERO.position, BVController.UI.sound_sound);
            }
        }
    }
}
