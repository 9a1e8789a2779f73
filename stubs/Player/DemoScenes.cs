// Part of the start (stubs/Player): the demo scenes, Unity scenes of their own that `--scene NAME`
// starts instead of the start scene: 002's glasses-free 3D demos Example3D and Holo (each with a
// BtnChangeScene button to the other), its eye-tracking preview CameraPreview, and 001's 3D monitor
// Stero3DMonitor over a loaded stereo rig. The code names none of these scenes: they are named
// after their classes. Each holds the objects its fields need (blank placeholders for the rest and
// for the art); the machine has a front camera, a device whose frames the tracker's models find no
// face in.
using System;
using System.Linq;
using JALLERO.Stero;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;
using static StandIn.Player.Build;

namespace StandIn.Player
{
    public static class DemoScenes
    {
        public static readonly string[] Names = { "Example3D", "Holo", "CameraPreview", "Stero3DMonitor" };

        public static void Register()
        {
            Host.AddWebCamDevice("FrontCamera", true, WebCamKind.WideAngle);
            Host.RegisterScene("Example3D", () => Wake(Events(), ChangeScene(Root("Example3D", typeof(Canvas), typeof(Example3D)), "Holo")));
            Host.RegisterScene("Holo", () =>
            {
                GameObject rig = Root("StereoCamera");
                Holo holo = Root("Holo", typeof(Canvas), typeof(Holo)).GetComponent<Holo>();
                holo.StereoCamera = rig;
                holo.camL = Add<Camera>(rig, "camL");
                holo.camR = Add<Camera>(rig, "camR");
                Wake(Events(), rig, ChangeScene(holo.gameObject, "Example3D"));
            });
            Host.RegisterScene("CameraPreview", () => Wake(Root("CameraPreview", typeof(Canvas), typeof(CameraPreviewUI))));
            Host.RegisterScene("Stero3DMonitor", Monitor);
        }

        // The 3D monitor: its sliders (their ranges: prism dioptres, millimetres, degrees, the animal's
        // index) call its handlers; the four animals, the first shown; the rig loaded as the program's
        // BVController loads it.
        private static void Monitor()
        {
            GameObject zero = Root("Zero", typeof(SteroController));
            SteroController stero = zero.GetComponent<SteroController>();
            stero.Zero = zero;
            stero.cameraNormal = Node(zero, "cameraNormal", typeof(Camera), typeof(AudioSource));
            stero.cameraNormal.tag = "MainCamera";
            stero.CanvasUnderlay = Add<Canvas>(zero, "CanvasUnderlay");
            GameObject animals = Root("Animals");
            GameObject go = Root("Stero3DMonitor", typeof(Canvas), typeof(Stero3DMonitor));
            Stero3DMonitor monitor = go.GetComponent<Stero3DMonitor>();
            monitor.AnimalArray = new[] { "Cow", "Horse", "Stag", "Fox" }.Select(n => Node(animals, n, typeof(Stero3D))).ToArray();
            monitor.objRotate = monitor.AnimalArray[0].GetComponent<Stero3D>();
            for (int i = 1; i < 4; i++)
            {
                Hide(monitor.AnimalArray[i]);
            }
            monitor.SliderDegree = MonitorSlider(monitor, "SliderDegree", 0, 20, "OnDegreeChange");
            monitor.SliderPupillary = MonitorSlider(monitor, "SliderPupillary", 50, 80, "OnPupillaryChange");
            monitor.SliderObjRotate = MonitorSlider(monitor, "SliderObjRotate", 0, 360, "OnObjRotateChange");
            monitor.SliderViewZ = MonitorSlider(monitor, "SliderViewZ", 300, 1000, "OnViewZChange");
            monitor.SliderAnimal = MonitorSlider(monitor, "SliderAnimal", 0, 3, "OnAnimalChange");
            monitor.SliderAnimal.wholeNumbers = true;
            Wake(Events(), zero, animals, go);
            stero.Load();
        }

        // A slider with its handle's area (a press sets the value at the pointer), calling the monitor's method.
        private static Slider MonitorSlider(Stero3DMonitor monitor, string name, float min, float max, string method)
        {
            Slider slider = Add<Slider>(monitor.gameObject, name);
            slider.handleRect = Add<RectTransform>(slider.gameObject, "Handle Slide Area/Handle");
            slider.minValue = min;
            slider.maxValue = max;
            On(slider.gameObject, monitor, method);
            return slider;
        }

        // The scene's EventSystem, whose input module turns the mouse into the UI's pointer events.
        private static GameObject Events()
        {
            return Root("EventSystem", typeof(EventSystem), typeof(StandaloneInputModule));
        }

        // The button that loads the other demo scene.
        private static GameObject ChangeScene(GameObject root, string scene)
        {
            Button button = Build.Button(root, "BtnChangeScene");
            Build.Text(button.gameObject, "Text", scene);
            button.gameObject.AddComponent<BtnChangeScene>().SceneName = scene;
            return root;
        }
    }
}
