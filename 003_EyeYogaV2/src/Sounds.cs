/*
 * Each time the object is enabled, plays a random clip at the stored Sound_BG volume, defaulting
 * to full volume.
 */
using UnityEngine;

public class Sounds : MonoBehaviour
{
    public AudioSource source;
    public AudioClip[] clips;

    public void OnEnable()
    {
        int index = Random.Range(0, clips.Length);
        source.clip = clips[index];
        source.volume = float.Parse(Edata.GetData("Sound_BG", "1"));
        source.Stop();
        source.Play();
    }
}
