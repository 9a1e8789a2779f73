/*
 * Plays one effect at a time on a single AudioSource, so a new effect cuts off the one already
 * playing. Each method uses a fixed index in SoundFiles, from 0 for destroy up to 5 for the
 * fast-move sound, so the list needs at least six clips in that order.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZuMaSoundManager : MonoBehaviour
{
    public static ZuMaSoundManager Ins;

    public List<AudioClip> SoundFiles;

    AudioSource audioSource;
    private void Awake()
    {
        Ins = this;
        audioSource = GetComponent<AudioSource>();
    }
    public void InitVolume(float volume)
    {
        audioSource.volume = volume;
    }

    // 消除
    public void PlayDestroy()
    {
        audioSource.clip = SoundFiles[0];
        audioSource.Play();
    }

    // 发射
    public void PlayShoot()
    {
        audioSource.clip = SoundFiles[1];
        audioSource.Play();
    }

    // 插入
    public void PlayInsert()
    {
        audioSource.clip = SoundFiles[2];
        audioSource.Play();
    }

    // 炸弹
    public void PlayBomb()
    {
        audioSource.clip = SoundFiles[3];
        audioSource.Play();
    }

    // 失败
    public void PlayFail()
    {
        audioSource.clip = SoundFiles[4];
        audioSource.Play();
    }

    public void PlayFastMove()
    {
        audioSource.clip = SoundFiles[5];
        audioSource.Play();
    }
}
