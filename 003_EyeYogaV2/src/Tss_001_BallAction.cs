/*
 * Awake gives each ball a random sprite from colorBall and attaches a Stero2D set to LEFTTORIGHT;
 * OnEnable, which runs after Awake, asks that component to refresh its sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using JALLERO.Stero;
public class Tss_001_BallAction : MonoBehaviour
{
    SpriteRenderer render;
    public Sprite[] colorBall;
    void Awake()
    {
        render = GetComponent<SpriteRenderer>();
        int index = UnityEngine.Random.Range(0, colorBall.Length);
        render.sprite = colorBall[index];
        gameObject.AddComponent<Stero2D>();
        gameObject.GetComponent<Stero2D>().steroSide = SteroSide.LEFTTORIGHT;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnEnable()
    {
        gameObject.GetComponent<Stero2D>().UpdateSprite();
    }
}
