/*
 * Tests glasses-free 3D: AutoStereo's device-profile activation and calibration, read back through
 * compute-shader values. It also checks parsing of a binary trim file, the eye tracker's decoding
 * of anchor scores and offsets through reflection, and the demo scenes. The constructor sets one
 * device model and one wide-angle front webcam, so every test sees the same profile and camera.
 */
using System;
using System.IO;
using System.Reflection;
using StandIn.Player;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using zentaRo;

namespace Program.Tests
{
    /// <summary>Glasses-free 3D (zentaRo.AutoStereo), eye tracking and the demo scenes of 002.</summary>
    public class ZentaroTests : HostTest
    {
        /// <summary>
        /// Activate is expected to copy this device name into CaliData, and Example3D shows it in
        /// its device text.
        /// </summary>
        private const string Model = "Alldocube Kuwan Pad Pro";

        public ZentaroTests()
        {
            Host.SetDeviceModel(Model);
            Host.AddWebCamDevice("front", true, WebCamKind.WideAngle);
        }

        [Fact]
        public void Activate_picks_the_device_profile_and_calibration_sets_the_shader()
        {
            // The shader under test is the OLED or the other one, depending on the profile's
            // isOled flag.
            AutoStereo.Activate(new Vector2Int(1920, 1080));
            Assert.Equal(Model, CaliData.DeviceModel);
            ComputeShader shader = CaliData.isOled == 1 ? AutoStereo.oledShader : AutoStereo.oriShader;
            Assert.Equal(1920, Host.ComputeShaderValue(shader, "Screen_Width"));

            // The two eye points are 0.2 apart, so the expected distance is d1 × 5 + d2.
            AutoStereo.Calibration(new Vector2(0.4f, 0.5f), new Vector2(0.6f, 0.5f));
            float distance = CaliData.d1 * (1f / 0.2f) + CaliData.d2;
            Assert.Equal(distance, AutoStereo.FaceDistance, 3);
            int band = 0;
            // The band is the last index, excluding the final entry, whose distRealList value the
            // distance reaches. The pitch is the absolute value of that band's line at that
            // distance.
            for (int i = 0; i < CaliData.distRealList.Count - 1; i++) if (distance >= CaliData.distRealList[i]) band = i;
            float h = CaliData.lineHP[band].x * distance + CaliData.lineHP[band].y;
            Assert.Equal(Mathf.Abs(h), (float)Host.ComputeShaderValue(shader, "pitch"), 4);
            // Reading Result twice returns the same instance.
            Assert.Same(AutoStereo.Result, AutoStereo.Result);
        }

        [Fact]
        public void Trim_file_reads_big_endian_floats_and_stamp()
        {
            // Twenty bytes hold three 4-byte floats at offsets 0, 4 and 8, then an 8-byte long at
            // offset 12.
            string file = Path.Combine(Temp, "trim.bin");
            byte[] data = new byte[20];
            // Put reverses the bytes BitConverter gives, so on a little-endian machine each value
            // is stored big-endian.
            void Put(byte[] le, int at) { for (int i = 0; i < le.Length; i++) data[at + i] = le[le.Length - 1 - i]; }
            Put(BitConverter.GetBytes(1.5f), 0);
            Put(BitConverter.GetBytes(-2f), 4);
            Put(BitConverter.GetBytes(0.25f), 8);
            Put(BitConverter.GetBytes(42L), 12);
            File.WriteAllBytes(file, data);
            // The parsed string is expected to hold the floats with six decimals and the stamp as
            // a plain integer, all joined by commas.
            Assert.Equal(string.Format("{0},{1},{2},42", 1.5f.ToString("F6"), (-2f).ToString("F6"), 0.25f.ToString("F6")), AutoStereo.ReadUnityParamStrFromDocument(file));
        }

        [Fact]
        public void Preview_reports_no_face_and_hides_the_markers()
        {
            DemoScenes.Register();
            Host.LoadScene("CameraPreview");
            Host.Run(0.1f);
            CameraPreviewUI preview = UnityEngine.Object.FindObjectOfType<CameraPreviewUI>();

            // With no face in the camera frames, the eye text reports none and the left marker
            // stays hidden.
            Assert.Equal("Face Not Found", preview.textEyePos.text);
            Assert.False(preview.markLeft.activeSelf);
            Assert.Equal("Input Size = 640 / 480", preview.textInputSize.text);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void Tracker_places_the_eye_from_the_best_anchor_and_its_offset()
        {
            Type tracker = typeof(RunEyeTracking);
            MethodInfo analyse = tracker.GetMethod("analyseResult", BindingFlags.NonPublic | BindingFlags.Static);
            // The crop size of 100 × 50 scales the decoded cell position into pixels.
            tracker.GetField("cropW", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 100);
            tracker.GetField("cropH", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 50);
            // The tracker reads a 4 × 4 grid with one score channel and two offset channels, and
            // only cell (1, 2) is set.
            float[,,] anchor = new float[4, 4, 1];
            float[,,] reg = new float[4, 4, 2];
            anchor[1, 2, 0] = 0.9f;
            reg[1, 2, 0] = 0.5f;
            reg[1, 2, 1] = -0.5f;
            // Cell (row 1, column 2): centre (3/5, 2/5) plus half a stride each way.
            Assert.Equal(new Vector2Int(70, 35), (Vector2Int)analyse.Invoke(null, new object[] { anchor, reg }));
            anchor[1, 2, 0] = 0.7f;
            // A score of 0.7 falls below the tracker's acceptance level, where 0.9 passes, so it
            // returns (-1, -1).
            Assert.Equal(new Vector2Int(-1, -1), (Vector2Int)analyse.Invoke(null, new object[] { anchor, reg }));
        }

        [Fact]
        public void Demo_scenes_show_the_profile_and_their_buttons_change_to_each_other()
        {
            DemoScenes.Register();
            Host.LoadScene("Example3D");
            Host.Run(0.1f);
            Example3D example = UnityEngine.Object.FindObjectOfType<Example3D>();
            // With no face and no permission to read the device file, Example3D shows the no-face
            // text and the failure text, but it still has a result texture.
            Assert.Equal("No Face…", example.textEyeInfo.text);
            Assert.StartsWith("DeviceName = " + Model + "\nParameter = " + Model, example.textDeviceInfo.text);
            Assert.Equal("Fail：No Permission To Get Device File", example.textDeltaResult.text);
            Assert.NotNull(example.imgResult.texture);

            Session user = new Session(_ => { });                  // the start's click: the mouse through the scene's input module
            // The first click opens the Holo scene, where the left camera sits 0.25 to the left. A
            // disparity of -1 puts the right camera at the origin.
            user.Do("click BtnChangeScene");
            Holo holo = UnityEngine.Object.FindObjectOfType<Holo>();
            Assert.Equal(new Vector3(-0.25f, 0, 0), holo.camL.transform.localPosition);
            holo.Disparity = -1f;
            Assert.Equal(Vector3.zero, holo.camR.transform.localPosition);

            // The second click goes back to Example3D, and no Holo object is left.
            user.Do("click BtnChangeScene");
            Assert.Null(UnityEngine.Object.FindObjectOfType<Holo>());
            Assert.Equal("No Face…", UnityEngine.Object.FindObjectOfType<Example3D>().textEyeInfo.text);
            Assert.Empty(Host.Exceptions);
        }
    }
}
