/*
 * Animates a background RawImage. Each frame it pushes ShaderValue to the material's _I property
 * and the visual-check E value to _E. A self-restarting coroutine swaps in the next material from
 * mat_group every 15 seconds with a random _Type of 0 or 1. moveSpeed is static, so all instances
 * share it, and TimeOver resets it to 100.
 */
using EyeYogaV2.Engine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
namespace PinyinEggs
{
    public class TiaoWenGe_BG : MonoBehaviour
    {
        public static float moveSpeed = 100;
        public float ShaderValue;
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
            GetComponent<RawImage>().material.SetFloat("_I", ShaderValue);
            if (checkData != null)
            {
                render.material.SetFloat("_E", checkData.E);
            }

        }
        public IEnumerator ChangeMat()
        {
            // Past the last material, k is set to 3 and that round keeps the current material, so
            // later rounds resume from index 3.
            if (k >= mat_group.Length)
            {
                k = 3;
            }
            else
            {
                GetComponent<RawImage>().material = mat_group[k];               
                int i = Random.Range(0, 2);
                render.material.SetFloat("_Type", i);
                k++;
            }
            yield return new WaitForSeconds(15);
            StartCoroutine(ChangeMat());
        }
      
        public void TimeOver()
        {
            moveSpeed = 100;
        }
    }
}
