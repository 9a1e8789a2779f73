/*
 * Drives a full-screen RawImage shader. Every frame it copies E from the "visualchack" adjustment
 * data into the material's _E property and an optional label. A coroutine that restarts itself
 * switches to the next material in mat_group every 15 seconds and gives it a random _Type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EyeYogaV2.Engine;
using UnityEngine.UI;
namespace Games_sjjx_feiya
{
    public class BgAction : MonoBehaviour
    {
        /// <summary>
        /// Index of the next mat_group entry to apply; it wraps to 0 after the last one.
        /// </summary>
        private int k = 0;
        public Material[] mat_group;
        private TreatManager.AdjuectData checkData;
        private RawImage render;
        public Text tex;

        void Awake()
        {
            checkData = TreatManager.AdjustSetting("visualchack");
            render = GetComponent<RawImage>();
        }
        void Start()
        {
            StartCoroutine(ChangeMat());
        }
        private void Update()
        {
            if (checkData != null)
            {
                // Pushed every frame, so any change to checkData.E shows up on the next frame.
                render.material.SetFloat("_E", checkData.E);
            }
            if (tex != null && checkData != null)
            {
                tex.text = "E值是" + checkData.E;
            }
        }
        /// <summary>
        /// Each run applies one material, waits 15 seconds, then starts a fresh copy of itself.
        /// When k reaches the array length, that run only resets k. So with 3 materials the order
        /// is 0, 1, 2, then a held period, then 0 again.
        /// </summary>
        public IEnumerator ChangeMat()//改变材质球
        {
            if (k >= mat_group.Length)
            {
                k = 0;
            }
            else
            {
                GetComponent<RawImage>().material = mat_group[k];
                // Integer Random.Range excludes its upper bound, so _Type is 0 or 1.
                int j = UnityEngine.Random.Range(0, 2);

                render.material.SetFloat("_Type", j);
                k++;
            }
            yield return new WaitForSeconds(15.0f);
            StartCoroutine(ChangeMat());
        }
    }
}
