/*
 * Sets the left and right offsets of stereo materials for the Lts_004 round. Start turns the
 * stored "stereopsischeck" distance into a pixel value, writes a stepped offset into each material
 * of oldShaderList and copies the results into the matching entries of shaderList. ShaderUp then
 * shrinks or grows those offsets, and Update shows the first material's values.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EyeYogaV2.Engine;

namespace Lts_004
{
    public class ShaderData : MonoBehaviour
    {
        public static ShaderData Instance;

        /// <summary>
        /// 当前图片材质列表
        /// </summary>
        public List<Material> shaderList;
        /// <summary>
        /// 传进来的初始材质列表
        /// </summary>
        public List<Material> oldShaderList;

        /// <summary>
        /// 材质列表中转站-左
        /// </summary>
        public List<Vector4> shaderVecListL;
        /// <summary>
        /// 中转站-右
        /// </summary>
        public List<Vector4> shaderVecListR;

        public Text tex;
        public float jiancha;

        float index;
        TreatManager.AdjuectData checkData;
        void Awake()
        {
            // Read in Awake so that checkData is ready when Start converts it.
            this.checkData = TreatManager.AdjustSetting("stereopsischeck");
            Instance = this;
        }

        // Start is called before the first frame update
        void Start()
        {
            jiancha = TreatManager.MathDistance_PosToPix(checkData.disPix);
            // A converted distance of zero is replaced by 4.
            if (jiancha == 0)
            {
                jiancha = 4;
            }
            InitShaderJiancha();
        }

        /// <summary>
        /// 根据检查值初始化
        /// </summary>
        private void InitShaderJiancha()
        {
            // Material i gets jiancha/2 − 30·i on the z of _OffsetL and the negative of that on
            // _OffsetR. With jiancha 4, material 0 gets 2 and −2, material 1 gets −28 and 28, and
            // material 2 gets −58 and 58.
            float index = jiancha / 2f;
            for (int i = 0; i < oldShaderList.Count; i++)
            {
                oldShaderList[i].SetVector("_OffsetL",
                    new Vector4(0, 0, index, 0));
                oldShaderList[i].SetVector("_OffsetR",
                    new Vector4(0, 0, -index, 0));
                index -= 30;
            }
            InitShader();
        }

        private void InitShader()
        {
            // The lists are cleared first so repeated calls do not append old vectors. shaderList
            // needs at least as many entries as oldShaderList, since both are indexed with the
            // same i.
            shaderVecListL.Clear();
            shaderVecListR.Clear();
            for (int i = 0; i < oldShaderList.Count; i++)
            {
                shaderVecListL.Add(oldShaderList[i].GetVector("_OffsetL"));
                shaderVecListR.Add(oldShaderList[i].GetVector("_OffsetR"));
                shaderList[i].SetVector("_OffsetL", shaderVecListL[i]);
                shaderList[i].SetVector("_OffsetR", shaderVecListR[i]);
                
            }
        }
        

        //改变shader
        public void ShaderUp(bool b=true)
        {
            if (b)
            {
                // Multiplies the z of both offsets by 0.95 when b is true and divides by 0.95 when
                // it is false, so one call of each cancels out up to float rounding: 2 becomes 1.9
                // and then 2 again. x, y and w are kept.
                for (int i = 0; i < shaderList.Count; i++)
                {
                    shaderList[i].SetVector("_OffsetL",
                    new Vector4(shaderList[i].GetVector("_OffsetL").x, shaderList[i].GetVector("_OffsetL").y,
                    shaderList[i].GetVector("_OffsetL").z * 0.95f, shaderList[i].GetVector("_OffsetL").w));
                    shaderList[i].SetVector("_OffsetR",
                    new Vector4(shaderList[i].GetVector("_OffsetR").x, shaderList[i].GetVector("_OffsetR").y,
                    shaderList[i].GetVector("_OffsetR").z * 0.95f, shaderList[i].GetVector("_OffsetR").w));
                }
            }
            else
            {
                for (int i = 0; i < shaderList.Count; i++)
                {
                    shaderList[i].SetVector("_OffsetL",
                    new Vector4(shaderList[i].GetVector("_OffsetL").x, shaderList[i].GetVector("_OffsetL").y,
                    shaderList[i].GetVector("_OffsetL").z / 0.95f, shaderList[i].GetVector("_OffsetL").w));
                    shaderList[i].SetVector("_OffsetR",
                    new Vector4(shaderList[i].GetVector("_OffsetR").x, shaderList[i].GetVector("_OffsetR").y,
                    shaderList[i].GetVector("_OffsetR").z / 0.95f, shaderList[i].GetVector("_OffsetR").w));
                }
            }
        }
        private void Update()
        {
            // Needs at least one material in shaderList; shows that material's left and right z
            // offsets every frame.
            tex.text = "左距离:" + shaderList[0].GetVector("_OffsetL").z + "    右距离:" + shaderList[0].GetVector("_OffsetR").z;
        }
    }
}
