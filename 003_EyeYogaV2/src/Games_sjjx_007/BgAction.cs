/*
 * Drives a sprite's shader: a self-restarting coroutine swaps in the next material from mat_group
 * with a random _Type every 15 seconds. Meanwhile Update pushes the E value of the "visualchack"
 * adjust setting into _E and shows it in tex.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Games_sjjx_007
{
    public class BgAction : MonoBehaviour
    {
        public Material[] mat_group;
        int k;
        EyeYogaV2.Engine.TreatManager.AdjuectData checkData;
        SpriteRenderer render;
        public UnityEngine.UI.Text tex;
        // Use this for initialization
        void Awake()
        {
            // Fetched once. If it is null, Update skips the shader write and the label shows only
            // its prefix.
            checkData = EyeYogaV2.Engine.TreatManager.AdjustSetting("visualchack");
            render = GetComponent<SpriteRenderer>();
        }
        void Start()
        {

            StartCoroutine(ChangeMat());
            BVController.StartTime();
        }
        void Update()
        {
            tex.text = "E值是" + checkData?.E.ToString();
            if (checkData != null)
            {
                render.material.SetFloat("_E", checkData.E);
            }
        }
        public IEnumerator ChangeMat()
        {
            // When k reaches the array length it is set back to 0 without changing the material,
            // so the current material stays for one more 15-second wait.
            if (k >= mat_group.Length)
            {
                k = 0;
            }
            else
            {
                GetComponent<SpriteRenderer>().material = mat_group[k];
                // Integer Range excludes the upper bound, so type is 0 or 1.
                int type = Random.Range(0, 2);
                render.material.SetFloat("_Type", type);
                k++;
            }
            yield return new WaitForSeconds(15);
            StartCoroutine(ChangeMat());
        }
    }
}
