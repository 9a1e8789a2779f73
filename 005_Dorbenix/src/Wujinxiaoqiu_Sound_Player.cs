/*
 * Plays the clip at index SoundNumber in Sound through this object's AudioSource.
 */
using UnityEngine;

public class Wujinxiaoqiu_Sound_Player : MonoBehaviour {

    public AudioClip[] Sound;

    public void SoundPlay(int SoundNumber)
    {
        GetComponent<AudioSource>().clip = Sound[SoundNumber];
        GetComponent<AudioSource>().Play();
    }
}
