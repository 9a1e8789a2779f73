/*
 * Sets the horizontal left and right eye offsets on two materials for a stereo effect, with
 * opposite signs on shader1 and shader2. The starting offset comes from the "stereopsischeck"
 * pixel distance, and each WinCallback shrinks it by 30 percent. Update shows the current value in
 * textT.
 */
using UnityEngine;
using UnityEngine.UI;
using EyeYogaV2.Engine;
namespace lts_001
{
    public class ShuiguoShaderController_lts_001 : MonoBehaviour
    {
        public static ShuiguoShaderController_lts_001 Instance;
        public Material shader1;
        public Material shader2;
        Vector4 shader1L;
        Vector4 shader1R;
        Vector4 shader2L;
        Vector4 shader2R;
        public float pianyi = 0;
        TreatManager.AdjuectData checkData;
        public Text textT;
        private void Awake()
        {
            Instance = this;
        }
        // Start is called before the first frame update
        void Start()
        {
            checkData = TreatManager.AdjustSetting("stereopsischeck");
            // The setting's distance is converted to pixels; a result of zero falls back to 5.
            pianyi = TreatManager.MathDistance_PosToPix(checkData.disPix); ;
            if (pianyi==0)
            {
                pianyi = 5f;
            }
            // The starting vectors use twice pianyi, but WinCallback uses pianyi itself; with
            // pianyi 10 the offsets go from ±20 to ±7 after the first win, then to ±4.9.
            shader1.SetVector("_OffsetL", new Vector4(0, 0, -pianyi * 2, 0));
            shader1.SetVector("_OffsetR", new Vector4(0, 0, pianyi * 2, 0));
            shader2.SetVector("_OffsetL", new Vector4(0, 0, pianyi * 2, 0));
            shader2.SetVector("_OffsetR", new Vector4(0, 0, -pianyi * 2, 0));
        }
        public void WinCallback()
        {
            // Each win keeps 70 percent of the offset, so it shrinks toward zero but never reaches
            // it.
            pianyi = pianyi * 0.7f;
            shader1.SetVector("_OffsetL", new Vector4(0, 0, -pianyi, 0));
            shader1.SetVector("_OffsetR", new Vector4(0, 0, pianyi, 0));
            shader2.SetVector("_OffsetL", new Vector4(0, 0, pianyi, 0));
            shader2.SetVector("_OffsetR", new Vector4(0, 0, -pianyi, 0));
        }
        // Update is called once per frame
        void Update()
        {
            // Shows pianyi, not the doubled value applied at start.
            textT.text = "左偏移:" + pianyi.ToString() +"   右偏移："+pianyi.ToString();
        }
    }
}
