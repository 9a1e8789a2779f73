/*
 * Cycles a background RawImage through mat_group every 15 seconds with a random _Type of 0 or 1.
 * Each frame it writes ShaderValue to _I and the visual-check E value to _E, and shows that E
 * value in the label.
 */
using EyeYogaV2.Engine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
namespace sjcj_004 {
    public class Sjjx_004_BgAction : MonoBehaviour
    {
        public float ShaderValue = 1;
        public Material[] mat_group;
        private int k;



        private TreatManager.AdjuectData checkData;
        private RawImage render;
        public Text tex;
        private void Awake()
        {
            checkData = TreatManager.AdjustSetting("visualchack");
            render = GetComponent<RawImage>();
        }
        void Start()
        {
            StartCoroutine(ChangeMat());
        }
        void Update()
        {
            // With no settings, checkData?.E is null and the label shows only its prefix.
            tex.text = "E值是" + checkData?.E;
            GetComponent<RawImage>().material.SetFloat("_I", ShaderValue);
            if (checkData != null)
            {
                render.material.SetFloat("_E", checkData.E);
            }
        }
        public IEnumerator ChangeMat()
        {
            // The wrap round sets no material, so with three materials the order is 0, 1, 2, then
            // 2 held another 15 seconds before 0 returns.
            if (k >= mat_group.Length)
            {
                k = 0;
            }
            else
            {
                GetComponent<RawImage>().material = mat_group[k];
                k++;
                int i = Random.Range(0, 2);
                GetComponent<RawImage>().material.SetFloat("_Type", i);
            }
            yield return new WaitForSeconds(15);
            StartCoroutine(ChangeMat());
        }
    }
}
