using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using zentaRo;

namespace Program.Tests
{
    /// <summary>L3–L5: glasses-free 3D (zentaRo.AutoStereo), eye tracking and the demo scenes of 002.</summary>
    public class ZentaroTests : HostTest
    {
        private const string Model = "Alldocube Kuwan Pad Pro";

        public ZentaroTests()
        {
            Host.SetDeviceModel(Model);
            Host.AddWebCamDevice("front", true, WebCamKind.WideAngle);
        }

        private static T UI<T>(string name) where T : Component
        {
            return new GameObject(name, typeof(RectTransform), typeof(T)).GetComponent<T>();
        }

        [Fact]
        public void Activate_picks_the_device_profile_and_calibration_sets_the_shader()
        {
            AutoStereo.Activate(new Vector2Int(1920, 1080));
            Assert.Equal(Model, CaliData.DeviceModel);
            ComputeShader shader = CaliData.isOled == 1 ? AutoStereo.oledShader : AutoStereo.oriShader;
            Assert.Equal(1920, Host.ComputeShaderValue(shader, "Screen_Width"));

            AutoStereo.Calibration(new Vector2(0.4f, 0.5f), new Vector2(0.6f, 0.5f));
            float distance = CaliData.d1 * (1f / 0.2f) + CaliData.d2;
            Assert.Equal(distance, AutoStereo.FaceDistance, 3);
            int band = 0;
            for (int i = 0; i < CaliData.distRealList.Count - 1; i++) if (distance >= CaliData.distRealList[i]) band = i;
            float h = CaliData.lineHP[band].x * distance + CaliData.lineHP[band].y;
            Assert.Equal(Mathf.Abs(h), (float)Host.ComputeShaderValue(shader, "pitch"), 4);
            Assert.Same(AutoStereo.Result, AutoStereo.Result);
        }

        [Fact]
        public void Trim_file_reads_big_endian_floats_and_stamp()
        {
            string file = Path.Combine(Temp, "trim.bin");
            byte[] data = new byte[20];
            void Put(byte[] le, int at) { for (int i = 0; i < le.Length; i++) data[at + i] = le[le.Length - 1 - i]; }
            Put(BitConverter.GetBytes(1.5f), 0);
            Put(BitConverter.GetBytes(-2f), 4);
            Put(BitConverter.GetBytes(0.25f), 8);
            Put(BitConverter.GetBytes(42L), 12);
            File.WriteAllBytes(file, data);
            Assert.Equal(string.Format("{0},{1},{2},42", 1.5f.ToString("F6"), (-2f).ToString("F6"), 0.25f.ToString("F6")), AutoStereo.ReadUnityParamStrFromDocument(file));
        }

        [Fact]
        public void Preview_with_a_test_image_reports_no_face_and_hides_the_markers()
        {
            GameObject go = new GameObject("preview");
            go.SetActive(false);
            CameraPreviewUI preview = go.AddComponent<CameraPreviewUI>();
            preview.imgShow = UI<RawImage>("imgShow");
            preview.textFPS = UI<Text>("fps");
            preview.textEyePos = UI<Text>("eyes");
            preview.textInputSize = UI<Text>("size");
            preview.markLeft = new GameObject("markLeft");
            preview.markRight = new GameObject("markRight");
            preview.useImageTest = true;
            preview.texTest = new Texture2D(640, 480);
            go.SetActive(true);
            Host.Run(0.1f);

            Assert.Equal("Face Not Found", preview.textEyePos.text);
            Assert.False(preview.markLeft.activeSelf);
            Assert.Equal("Input Size = 640 / 480", preview.textInputSize.text);
            UnityEngine.Object.Destroy(go);
            Host.Step(0.02f);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void Tracker_places_the_eye_from_the_best_anchor_and_its_offset()
        {
            Type tracker = typeof(RunEyeTracking);
            MethodInfo analyse = tracker.GetMethod("analyseResult", BindingFlags.NonPublic | BindingFlags.Static);
            tracker.GetField("cropW", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 100);
            tracker.GetField("cropH", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 50);
            float[,,] anchor = new float[4, 4, 1];
            float[,,] reg = new float[4, 4, 2];
            anchor[1, 2, 0] = 0.9f;
            reg[1, 2, 0] = 0.5f;
            reg[1, 2, 1] = -0.5f;
            // Cell (row 1, column 2): centre (3/5, 2/5) plus half a stride each way.
            Assert.Equal(new Vector2Int(70, 35), (Vector2Int)analyse.Invoke(null, new object[] { anchor, reg }));
            anchor[1, 2, 0] = 0.7f;
            Assert.Equal(new Vector2Int(-1, -1), (Vector2Int)analyse.Invoke(null, new object[] { anchor, reg }));
        }

        [Fact]
        public void Demo_scenes_show_the_profile_and_move_the_stereo_rig()
        {
            GameObject go = new GameObject("example");
            go.SetActive(false);
            Example3D example = go.AddComponent<Example3D>();
            example.imgCameraPreview = UI<RawImage>("preview");
            example.imgResult = UI<RawImage>("result");
            example.textEyeInfo = UI<Text>("eye");
            example.textSize = UI<Text>("size");
            example.textDeviceInfo = UI<Text>("device");
            example.textFPS = UI<Text>("fps");
            example.textDeltaResult = UI<Text>("delta");
            go.SetActive(true);
            Host.Run(0.1f);
            Assert.StartsWith("DeviceName = " + Model + "\nParameter = " + Model, example.textDeviceInfo.text);
            Assert.Equal("Fail：No Delta Parameter in Device Storage", example.textDeltaResult.text);
            Assert.NotNull(example.imgResult.texture);

            GameObject holoGo = new GameObject("holo");
            holoGo.SetActive(false);
            Holo holo = holoGo.AddComponent<Holo>();
            holo.camL = new GameObject("camL", typeof(Camera)).GetComponent<Camera>();
            holo.camR = new GameObject("camR", typeof(Camera)).GetComponent<Camera>();
            holo.imgResult = UI<RawImage>("holoResult");
            holo.StereoCamera = new GameObject("StereoCamera");
            holoGo.SetActive(true);
            Host.Step(0.02f);
            Assert.Equal(new Vector3(-0.25f, 0, 0), holo.camL.transform.localPosition);
            holo.Disparity = -1f;
            Assert.Equal(Vector3.zero, holo.camR.transform.localPosition);

            bool loaded = false;
            Host.RegisterScene("Holo", () => loaded = true);
            GameObject button = UI<Button>("btnChange").gameObject;
            button.AddComponent<BtnChangeScene>().SceneName = "Holo";
            Host.Step(0.02f);
            Host.Click(button);
            Host.Step(0.02f);
            Assert.True(loaded);
            Assert.Empty(Host.Exceptions);
        }
    }
}
