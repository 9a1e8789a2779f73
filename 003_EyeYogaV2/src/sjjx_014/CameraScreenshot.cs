/*
 * Saves pictures to PNG files under Application.dataPath. SaveImage writes a screenshot named
 * after the input field, or a default name when the field is empty. It keeps Canvas_Par out of the
 * shot by moving it 1000 units down and brings it back 0.2 seconds later. CaptureCamera instead
 * renders a given camera into a texture, writes it as a PNG under the name last stored in
 * ImageNameText, and returns the texture.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using UnityEngine.UI;


namespace sjjx_014
{
    public class CameraScreenshot : MonoBehaviour
    {
        /// <summary>
        /// 保存图片
        /// </summary>
        public GameObject Canvas_Par;
        /// <summary>
        /// Set by SaveImage and read by the static CaptureCamera, which has no access to the input
        /// field.
        /// </summary>
        public static string ImageNameText;
        public InputField ImageName;
        private string mPath1;
        public GameObject SaveUI;


        public GameObject Obj;
        /// <summary>
        /// Static handle to the inspector-assigned Obj, set in Awake and reachable from other
        /// scripts through the class.
        /// </summary>
        public static GameObject UI_Line;
        private void Awake()
        {
            UI_Line = Obj;
        }

        private Vector3 Pos;

        private void Start()
        {
            // Original canvas position, captured once, that CloseUI restores.
            Pos = Canvas_Par.transform.position; 
        }

        /// <summary>
        /// 打开保存UI
        /// </summary>
        public void OpenSaveUI()
        {
            SaveUI.SetActive(true);
        }
        /// <summary>
        /// 保存图片
        /// </summary>
        public void SaveImage()
        {
            #region 保存图片
            if (ImageName.text == "")
            {
                mPath1 = Application.dataPath + "/未命名" + ".png";//获取截图的路径   
            }
            else
            {
                mPath1 = Application.dataPath + "/" + ImageName.text + ".png";//获取截图的路径   
            }
            ImageNameText = ImageName.text;
            Canvas_Par.SetActive(false);
            // ScreenCapture.CaptureScreenshot writes the image at the end of the frame, so the
            // canvas, already re-enabled below, is still 1000 units down when the shot is taken.
            Canvas_Par.transform.position = new Vector3(Pos.x, Pos.y-1000, Pos.z);
            ScreenCapture.CaptureScreenshot(mPath1);//在指定路径保存截图，参数（path:截图路径；superSize：截图缩放倍数）
            Canvas_Par.SetActive(true);
            SaveUI.SetActive(false);
            StartCoroutine(CloseUI());

            #endregion
        }

        IEnumerator CloseUI()
        {
            // The 0.2-second wait lets the capture finish before the canvas is moved back.
            yield return new WaitForSeconds(0.2f);
            Canvas_Par.transform.position = new Vector3(Pos.x, Pos.y , Pos.z);
        }
        /// <summary>
        /// 截图功能
        /// </summary>
        /// <param name="camera"></param>
        /// <param name="rect"></param>
        /// <returns></returns>
        #region
        public static Texture2D CaptureCamera(Camera camera, Rect rect)
        {
            // 创建一个RenderTexture对象  
            RenderTexture rt = new RenderTexture((int)rect.width, (int)rect.height, 0);
            // 临时设置相关相机的targetTexture为rt, 并手动渲染相关相机  
            camera.targetTexture = rt;
            // Camera.Render draws into rt because targetTexture was just set; ReadPixels then
            // copies rect from the active RenderTexture.
            camera.Render();

            // 激活这个rt, 并从中中读取像素。  
            RenderTexture.active = rt;
            Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
            screenShot.ReadPixels(rect, 0, 0);// 注：这个时候，它是从RenderTexture.active中读取像素  
            screenShot.Apply();

            // 重置相关参数，以使用camera继续在屏幕上显示  
            camera.targetTexture = null;
            // Both settings are cleared so the camera draws to the screen again and later reads do
            // not come from rt.
            RenderTexture.active = null;
            // rt is destroyed once its pixels have been copied into screenShot.
            GameObject.Destroy(rt);
            // 最后将这些纹理数据，成一个png图片文件  
            byte[] bytes = screenShot.EncodeToPNG();
            if (ImageNameText == "")
            {
                ImageNameText = "未命名";
            }
            string filename = Application.dataPath + "/" + ImageNameText + ".png";
            System.IO.File.WriteAllBytes(filename, bytes);
            Debug.Log(string.Format("截屏了一张照片: {0}", filename));

            return screenShot;
        }
        #endregion

    }
}
