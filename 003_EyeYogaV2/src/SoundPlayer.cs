/*
 * Plays one clip from Sound by index at the stored effects volume, which is read again on every
 * call.
 */
using EyeYogaV2.Engine;
using UnityEngine;

public class SoundPlayer : MonoBehaviour
{
    public AudioClip[] Sound;
    /// <summary>
    /// Sound_Number must be a valid index into Sound.
    /// </summary>
    public void SoundPlay(int Sound_Number)
    {
        GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_Sound", "0"));
        GetComponent<AudioSource>().clip = Sound[Sound_Number];
        GetComponent<AudioSource>().Play();
    }
}
