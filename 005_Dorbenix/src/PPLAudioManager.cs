using UnityEngine;

/// <summary>
/// 音效：用一个 AudioSource 播放，音量来自设置
/// </summary>
public class PPLAudioManager
{
    private AudioSource _source;
    private float _musicVolume = 1;
    private float _soundVolume = 1;

    private AudioSource Source
    {
        get
        {
            // The object is made on first use and again if it has been destroyed.
            if (_source == null)
            {
                _source = new GameObject("PPLAudioManager").AddComponent<AudioSource>();
            }
            return _source;
        }
    }

    public void SetVolume(float music, float sound)
    {
        _musicVolume = music;
        _soundVolume = sound;
    }

    public void Play(AudioClip clip)
    {
        Source.volume = _soundVolume;
        Source.PlayOneShot(clip);
    }
}
