/*
 * Each test builds a stereo rig by hand with BuildZero, sets the static mode fields of
 * SteroController, calls ApplyChange, and then checks which camera is active, which one
 * CurrentCamera returns, and the anaglyph colours or band materials. These mode fields are static,
 * so they carry over between tests. Each test therefore sets every field it relies on before
 * ApplyChange, and test parallelization is turned off for the assembly. The last test loads a demo
 * scene and drives its sliders instead of the rig.
 */
using JALLERO.Stero;
using StandIn.Player;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests
{
    /// <summary>The stereo library (JALLERO.Stero) on objects as the main scene holds them.</summary>
    public class StereoTests : HostTest
    {
        /// <summary>
        /// Builds a root object that holds the controller, a normal camera child with a Camera and
        /// an AudioSource, and an underlay canvas. Zero, cameraNormal and CanvasUnderlay are all
        /// assigned before Load runs. BuildZero makes no "camera2D" child itself, so the one the
        /// tests look up under the controller must come from Load.
        /// </summary>
        private SteroController BuildZero()
        {
            GameObject zero = new GameObject("Zero");
            SteroController controller = zero.AddComponent<SteroController>();
            controller.Zero = zero;
            controller.cameraNormal = new GameObject("cameraNormal", typeof(Camera), typeof(AudioSource));
            controller.cameraNormal.transform.SetParent(zero.transform);
            controller.CanvasUnderlay = new GameObject("CanvasUnderlay", typeof(Canvas)).GetComponent<Canvas>();
            controller.Load();
            return controller;
        }

        [Fact]
        public void ApplyChange_switches_the_rig_and_blend_material_for_each_mode()
        {
            SteroController controller = BuildZero();
            // This child does not exist until Load has run inside BuildZero.
            GameObject camera2D = controller.transform.Find("camera2D").gameObject;

            // With modelType 0, mode 1 should give a red left eye and a cyan right eye on the 2D
            // camera, with the normal camera off.
            SteroController.gameType = 1;
            SteroController.steroType = 1;
            SteroController.modelType = 0;
            SteroController.ApplyChange();
            Assert.True(camera2D.activeSelf);
            Assert.False(controller.cameraNormal.activeSelf);
            Assert.Same(camera2D.GetComponent<Camera>(), SteroController.CurrentCamera);
            Assert.Equal(new Color(1, 0, 0, 1), SteroColor.ColorLeft);
            Assert.Equal(new Color(0, 1, 1, 1), SteroColor.ColorRight);

            // Switching modelType to 1 with the other fields unchanged swaps the eyes, so the left
            // colour becomes cyan.
            SteroController.modelType = 1;
            SteroController.ApplyChange();
            Assert.Equal(new Color(0, 1, 1, 1), SteroColor.ColorLeft);

            // steroType 0 goes back to the normal camera, which CurrentCamera then returns.
            SteroController.steroType = 0;
            SteroController.ApplyChange();
            Assert.True(controller.cameraNormal.activeSelf);
            Assert.False(camera2D.activeSelf);
            Assert.Same(controller.cameraNormal.GetComponent<Camera>(), SteroController.CurrentCamera);
        }
    
        [Fact]
        public void Band_mode_cycles_the_band_materials_on_the_band_camera()
        {
            SteroController controller = BuildZero();
            SteroController.gameType = 1;
            // Mode 4 is the band mode. Its width of 37 is the value the test later looks for in a
            // material, and bandTime is the one-second period of the cycle.
            SteroController.steroType = 4;
            SteroController.bandWidth = 37f;
            SteroController.bandTime = 1;
            SteroController.ApplyChange();
            Camera band = SteroController.CurrentCamera;
            Assert.NotNull(band.GetComponent("CameraBand"));
            Assert.False(controller.transform.Find("camera2D").gameObject.activeSelf);
            Assert.False(controller.cameraNormal.activeSelf);

            // After 2.5 s at a one-second bandTime, the band values are expected on material 2 of
            // the cycle but not yet on material 3.
            Host.Run(2.5f);
            // Each bandTime the next material of the cycle gets the band values.
            Assert.Equal(37f, SteroController.materialsCamera[2].GetFloat("_E"));
            Assert.NotEqual(37f, SteroController.materialsCamera[3].GetFloat("_E"));
        }

        [Fact]
        public void Monitor_sliders_set_prism_view_distance_animal_and_the_texts()
        {
            // The demo scenes must be registered before LoadScene can find "Stero3DMonitor".
            DemoScenes.Register();
            Host.LoadScene("Stero3DMonitor");
            Stero3DMonitor monitor = Object.FindObjectOfType<Stero3DMonitor>();
            monitor.SliderPupillary.value = 64;
            monitor.SliderViewZ.value = 400;
            // With this slider value, degree_fusion is expected to come out as 1 within four
            // decimals. The text then shows the fusion as 1.00, 1.75 and 6.98 in its three units.
            monitor.SliderDegree.value = 1.74538f;
            monitor.SliderAnimal.value = 3;
            // One 0.02 s frame lets the monitor read all four sliders before the statics and texts
            // are checked.
            Host.Step(0.02f);

            Assert.Equal(400f, SteroController.focus_z_mm);
            Assert.Equal(1f, SteroController.degree_fusion, 4);
            Assert.Equal("1.00度 | 1.75△ | 6.98毫米", monitor.TextDegree.text);
            Assert.Equal("瞳距(相机距离): 64毫米", monitor.TextPupillary.text);
            Assert.Equal("视野距离: 400毫米", monitor.TextViewZ.text);
            Assert.Equal("动物模型 : 狐狸", monitor.TextAnimal.text);
            // Animal slider value 3 should show only AnimalArray[3], so element 0 is hidden.
            Assert.True(monitor.AnimalArray[3].activeInHierarchy);
            Assert.False(monitor.AnimalArray[0].activeInHierarchy);
        }
}
}
