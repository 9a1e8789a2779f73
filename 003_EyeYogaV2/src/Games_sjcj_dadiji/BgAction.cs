/*
 * Cycles a background sprite's material through mat_group every 15 seconds, giving each new
 * material a random _Type of 0 or 1. Every frame it also copies E from the "visualchack" adjust
 * setting into the material's _E property. Awake caches the setting and renderer so Update can use
 * them from the first frame.
 */
using EyeYogaV2.Engine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace Games_sjcj_dadiji
{
    public class BgAction : MonoBehaviour
    {
        public Material[] mat_group;
        /// <summary>
        /// Index of the next material to apply.
        /// </summary>
        int k;
        TreatManager.AdjuectData checkData;
        SpriteRenderer render;

        private void Awake()
        {
            checkData = TreatManager.AdjustSetting("visualchack");
            render = this.GetComponent<SpriteRenderer>();
        }
        // Start is called before the first frame update
        void Start()
        {
            StartCoroutine(ChangeMat());
        }

        private void Update()
        {
            // With no adjust setting, _E is left at the material's own value.
            if (checkData != null)
            {
                render.material.SetFloat("_E", checkData.E);
            }
        }
        /// <summary>
        /// 更换材质
        /// </summary>
        /// <returns></returns>
        public IEnumerator ChangeMat()
        {
            // The pass that wraps k back to 0 applies nothing, so the last material stays one
            // extra period; with 3 materials, material 2 shows for 30 seconds before material 0
            // returns.
            if (k >= mat_group.Length)
            {
                k = 0;
            }
            else
            {
                this.GetComponent<SpriteRenderer>().material = mat_group[k];
                k++;
                // The integer range 0..2 yields only 0 or 1.
                int ranDom = Random.Range(0,2);
                render.material.SetFloat("_Type",ranDom);
            }
            yield return new WaitForSeconds(15f);
            StartCoroutine(ChangeMat());
        }
    }

}
