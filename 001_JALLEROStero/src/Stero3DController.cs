/*
 * Positions and angles two eye cameras for 3D stereo and blends their images into the main camera
 * output. Start routes cameraLeft and cameraRight into SteroController.rtLeft and rtRight.
 * ChangeModel binds those textures and the SteroColor colors to MatCameraBlend03, which
 * OnRenderImage applies. SetPupillary, SetViewZ and SetDegreeDelta store values that Update turns
 * into camera rotation and position every frame, with SteroController.mpw as the scale between
 * millimetres and world units.
 */
using StereoSDK;
using UnityEngine;

namespace JALLERO.Stero
{
    internal class Stero3DController : MonoBehaviour
    {
        internal static Stero3DController _instance;
        internal Camera cameraFace;
        internal Camera cameraLeft;
        internal Camera cameraRight;

        private Material materialCurr;

        float pupillary_mm;
        float pupillary_pix;
        float pupillary_world_left;
        float pupillary_world_right;


        private void Awake()
        {
            _instance = this;
        }

        void Start()
        {
            cameraLeft.targetTexture = SteroController.rtLeft;
            cameraRight.targetTexture = SteroController.rtRight;
        }

        // Update is called once per frame
        void Update()
        {
            // Toe-in angle toward the focus point: pupillary_mm 64 and focus_z_mm 600 give
            // atan(32/600) ≈ 3.05 degrees. The left camera gets +angle and the right camera gets
            // −angle.
            SteroController.degree_focus = Mathf.Atan(pupillary_mm / 2 / SteroController.focus_z_mm) * Mathf.Rad2Deg;
            SteroController.degree_camera = SteroController.degree_focus;
            cameraLeft.transform.rotation = Quaternion.Euler(0, SteroController.degree_camera, 0);
            cameraRight.transform.rotation = Quaternion.Euler(0, -SteroController.degree_camera, 0);
            // Positions are reset from the stored world values every frame, so the Translate below
            // does not add up across frames.
            cameraLeft.transform.localPosition = new Vector3(pupillary_world_left, 0, 0);
            cameraRight.transform.localPosition = new Vector3(pupillary_world_right, 0, 0);
            
            int sign = SteroController.degree_delta >= 0 ? 1 : -1;
            // Example: degree_delta 2 with mpw 0.5 gives offset 2 / 2 * 4 / 0.5 = 8. A negative
            // delta reverses the direction for both cameras.
            float offset = Mathf.Abs(SteroController.degree_delta) / 2 * 4 / SteroController.mpw;
            cameraLeft.transform.Translate(cameraLeft.transform.right * sign * offset);
            cameraRight.transform.Translate(cameraRight.transform.right * -sign * offset);
        }

        /// <summary>
        /// 标准姿态，双眼距离毫米 pupilary_mm
        /// 两个相机看向中心，Camera localpostion
        /// 左眼相机 -pupilary_pix/2+screenwidth/2
        /// 右眼相机 +pupilary_pix/2+screenwidth/2
        /// 屏幕宽度与世界坐标转换，屏幕X投射到世界X获得 相机localposition X值
        ///
        /// </summary>
        void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            Graphics.Blit(source, destination, materialCurr);
        }


        /// <summary>
        /// Converts the eye distance to pixels and projects two points, placed that far apart
        /// around the screen centre, through cameraFace. From them it derives mpw as millimetres
        /// per world unit; for example, width 1920 and 200 px put the points at 860 and 1060. Once
        /// mpw is nonzero, later calls update only pupillary_mm and pupillary_pix.
        /// </summary>
        internal void SetPupillary(float mm)
        {
            pupillary_mm = mm;
            pupillary_pix = pupillary_mm * SteroController.dpmm;

            if (SteroController.mpw == 0)
            {
                float pix_left = Screen.width / 2 - pupillary_pix / 2;
                float pix_right = Screen.width / 2 + pupillary_pix / 2;
                Vector3 pix_left_v3 = new Vector3(pix_left, 0, 0);
                Vector3 pix_right_v3 = new Vector3(pix_right, 0, 0);
                Vector3 world_left_v3 = cameraFace.ScreenToWorldPoint(pix_left_v3);
                Vector3 world_right_v3 = cameraFace.ScreenToWorldPoint(pix_right_v3);
                pupillary_world_left = world_left_v3.x;
                pupillary_world_right = world_right_v3.x;

                float world = pupillary_world_right - pupillary_world_left;
                SteroController.mpw = mm / world;
            }
        }


        internal void SetViewZ(float mm)
        {
            SteroController.focus_z_mm = mm;
            // Divides by the current mpw, so SetPupillary has to have set it first.
            SteroController.focus_z_world = SteroController.focus_z_mm / SteroController.mpw;
        }


        internal void SetDegreeDelta(float delta)
        {
            SteroController.degree_delta = delta;
            //Right: 1.74538
            //Left: - 1.74538
            SteroController.degree_fusion = delta / 1.74538f;
        }

        internal static void ChangeModel()
        {
            _instance.materialCurr = SteroController.MatCameraBlend03;
            _instance.materialCurr.SetColor("_ColorLeft", SteroColor.ColorLeft);
            _instance.materialCurr.SetColor("_ColorRight", SteroColor.ColorRight);
            _instance.materialCurr.SetColor("_ColorBG", SteroColor.ColorBG);
            _instance.materialCurr.SetTexture("_TexLeft", SteroController.rtLeft);
            _instance.materialCurr.SetTexture("_TexRight", SteroController.rtRight);
        }
    }
}
