/*
 * Drives one enemy. UpdateForce gives its rigidbody a random impulse and restarts a one-second
 * fade-in, during which isCanCollider is false; DHQPlayer checks that flag before ending the game.
 * Collisions with anything whose name contains Wall play a sound at the manager's sound volume.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class DHQEnemy : MonoBehaviour
{
    private Rigidbody2D rigidbody;

    private Image m_image;

    public bool isCanCollider;

    //碰撞到墙的时候产生声音
    public AudioSource colliderAudio;

    private void Awake()
    {
        rigidbody = GetComponent<Rigidbody2D>();
        m_image = GetComponent<Image>();
    }


    private void Start()
    {
        colliderAudio.volume = DHQGameManager.Ins.ui.sound_sound;
    }

    //增加力
    public void UpdateForce(float forceMut)
    {
        //获取随机角度
        float angle = Random.Range(-45f, 45f);

        //设置一个从左下角到右上角的方向向量
        Vector2 bottomLeftToTopRightDirection = new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad));

        //设置力
        rigidbody.AddForce(bottomLeftToTopRightDirection * forceMut, ForceMode2D.Impulse);

        //开启出现的协程
        StartCoroutine("ShowImg");
    }

    //出现过程中不允许碰撞
    IEnumerator ShowImg()
    {
        isCanCollider = false;
        // Twenty steps of 0.05 s raise alpha from 0.05 to 1, so the enemy stays harmless for about
        // one second after each UpdateForce call.
        for (int i = 1; i <= 20; i++)
        {
            m_image.GetComponent<CanvasGroup>().alpha = i / 20.0f;
            yield return new WaitForSeconds(0.05f);
        }

        isCanCollider = true;
    }

    private void OnDestroy()
    {
        StopCoroutine("ShowImg");
    }

    //与墙碰撞的时候播放音效
    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.name.Contains("Wall"))
        {
            colliderAudio.Play();
        }
    }
}
