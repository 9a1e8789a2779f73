/*
 * Cycles the RawImage's material through mat_group every 15 seconds and gives each newly applied
 * material a random _Type of 0 or 1. Meanwhile Update feeds the E value from the "visualchack"
 * adjustment data into the shader's _E property and a text label every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EyeYogaV2.Engine;

namespace Games_sjjx_011
{
    public class BgAction : MonoBehaviour
    {
        public Material[] mat_group;
        private int k = 0;

        private TreatManager.AdjuectData checkData;
        private RawImage render;

        public Text tex;
        private void Awake()
        {
            checkData = TreatManager.AdjustSetting("visualchack");
            render = this.GetComponent<RawImage>();
        }
        void Start()
        {
            StartCoroutine(ChangeMat());
        }

        // Update is called once per frame
        void Update()
        {
            tex.text = "E值是" + checkData?.E.ToString();
            if (checkData!=null)
            {
                render.material.SetFloat("_E", checkData.E);
            }
        }
        public IEnumerator ChangeMat()
        {

            // Once every material has been used, this pass only resets k, so the last material
            // stays for another 15 seconds before mat_group[0] is applied.
            if (k >= mat_group.Length)
            {
                k = 0;
            }
            else {
                this.GetComponent<RawImage>().material = mat_group[k];
                k++;
                // The integer Random.Range excludes its maximum, so _Type is 0 or 1.
                int typeIndex = UnityEngine.Random.Range(0, 2);
                render.material.SetFloat("_Type", typeIndex);
            }
            
            yield return new WaitForSeconds(15);
            



            StartCoroutine(ChangeMat());

        }


    }
}
