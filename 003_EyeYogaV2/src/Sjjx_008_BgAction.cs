/*
 * Drives a full-screen sprite for the vision check. It reads the check's E value from the
 * "visualchack" settings and pushes it to the material every frame. Every 15 seconds it switches
 * to the next material in mat_group, with a random _Type of 0 or 1. Start also applies the saved
 * background volume and calls BVController.StartTime.
 */
using System.Collections;
using System.Collections.Generic;
using EyeYogaV2.Engine;
using UnityEngine;
using UnityEngine.UI;

public class Sjjx_008_BgAction : MonoBehaviour
{
    public Material[] mat_group;
    private int k;
    private TreatManager.AdjuectData checkData;
    private SpriteRenderer render;
    public Text tex;
    void Awake()
    {
        checkData = TreatManager.AdjustSetting("visualchack");
        render = GetComponent<SpriteRenderer>();
        // A blank texture the size of the screen gives the sprite renderer a surface for the
        // shader to draw on.
        Texture2D a = new Texture2D(Screen.width, Screen.height);
        Sprite b = Sprite.Create(a, new Rect(0, 0, a.width, a.height), new Vector2(0.5f, 0.5f));
        render.sprite = b;
    }

    void Start()
    {
        tex.text = "E值是" + checkData.E;
        StartCoroutine(ChangeMat());
        Camera.main.GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_BG", "0"));
        BVController.StartTime();
    }

    void Update()
    {
        if (checkData != null)
        {
            render.material.SetFloat("_E", checkData.E);
        }
    }

    public IEnumerator ChangeMat()
    {
        // Once k passes the end, it resets to 0 and the current material stays for one more
        // interval; three materials therefore play 0, 1, 2, then a hold, then 0 again.
        if (k >= mat_group.Length)
        {
            k = 0;
        }
        else
        {
            GetComponent<SpriteRenderer>().material = mat_group[k];
            k++;
            // The integer Random.Range excludes 2, so _Type is set to 0 or 1.
            int a = Random.Range(0, 2);
            GetComponent<SpriteRenderer>().material.SetFloat("_Type", a);
        }
        yield return new WaitForSeconds(15);
        // Instead of looping, the coroutine starts a new copy of itself, which repeats the cycle
        // every 15 seconds.
        StartCoroutine(ChangeMat());
    }
}
