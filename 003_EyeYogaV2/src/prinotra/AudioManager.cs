using EyeYogaV2.Engine;
using UnityEngine;

/// <summary>
/// Plays the game's sound effects at the saved effect volume.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;

    public AudioSource audioSource;
    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        audioSource.volume = float.Parse(Edata.GetData("Sound_Sound", "0"));
    }

    public void PlayAudioClip(AudioClip audioClip)
    {
        audioSource.PlayOneShot(audioClip);
    }
}
