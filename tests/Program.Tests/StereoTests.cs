using JALLERO.Stero;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Program.Tests
{
    /// <summary>L1, L2: the stereo library (JALLERO.Stero) on objects as the main scene holds them.</summary>
    public class StereoTests : HostTest
    {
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
            GameObject camera2D = controller.transform.Find("camera2D").gameObject;

            SteroController.gameType = 1;
            SteroController.steroType = 1;
            SteroController.modelType = 0;
            SteroController.ApplyChange();
            Assert.True(camera2D.activeSelf);
            Assert.False(controller.cameraNormal.activeSelf);
            Assert.Same(camera2D.GetComponent<Camera>(), SteroController.CurrentCamera);
            Assert.Equal(new Color(1, 0, 0, 1), SteroColor.ColorLeft);
            Assert.Equal(new Color(0, 1, 1, 1), SteroColor.ColorRight);

            SteroController.modelType = 1;
            SteroController.ApplyChange();
            Assert.Equal(new Color(0, 1, 1, 1), SteroColor.ColorLeft);

            SteroController.steroType = 0;
            SteroController.ApplyChange();
            Assert.True(controller.cameraNormal.activeSelf);
            Assert.False(camera2D.activeSelf);
            Assert.Same(controller.cameraNormal.GetComponent<Camera>(), SteroController.CurrentCamera);
        }
    }
}
