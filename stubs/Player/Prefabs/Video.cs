// Part of the start (stubs/Player): the video-training prefabs (the simultaneous, fusion, stereopsis
// and stimulation players), written as code. Each holds BVVideo with its model (1 simultaneous,
// 2 fusion, 3 stereopsis, 4 stimulation: VideoScreen.ModelEnum), the video player, the menu bar
// (its volume slider set by VideoController), the source chooser (GetVideoFile) with the file
// browser (FilePath and the objects it finds by name), the size buttons (MaterialSetter) and the
// mode's own panel, with the inspector's listeners. Blank placeholders fill the other fields.
using System;
using JALLERO.Stero;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;
using UnityEngine.Video;

namespace StandIn.Player
{
    public static partial class Prefabs
    {
        internal static void RegisterVideo()
        {
            Host.RegisterPrefab(ScenePath + "simultaneousplayer.prefab", root => VideoPlayerPrefab(root, (int)VideoScreen.ModelEnum.Simultaneous));
            Host.RegisterPrefab(ScenePath + "fusionplayer.prefab", root => VideoPlayerPrefab(root, (int)VideoScreen.ModelEnum.Fusion));
            Host.RegisterPrefab(ScenePath + "stereopsisplayer.prefab", root => VideoPlayerPrefab(root, (int)VideoScreen.ModelEnum.Stereopsis));
            Host.RegisterPrefab(ScenePath + "stimulationplayer.prefab", root => VideoPlayerPrefab(root, (int)VideoScreen.ModelEnum.Stimulation));
        }

        /// <summary>A button held down and let go (an EventTrigger's pointer down and up entries).</summary>
        private static void Hold(GameObject parent, string path, Action down, Action up)
        {
            GameObject go = Build.Button(parent, path).gameObject;
            EventTrigger trigger = go.AddComponent<EventTrigger>();
            EventTrigger.Entry press = new EventTrigger.Entry { eventID = EventTriggerType.PointerDown };
            press.callback.AddListener(data => down());
            EventTrigger.Entry release = new EventTrigger.Entry { eventID = EventTriggerType.PointerUp };
            release.callback.AddListener(data => up());
            trigger.triggers.Add(press);
            trigger.triggers.Add(release);
        }

        private static RawImage VideoImage(GameObject parent, string path, string material)
        {
            RawImage image = Build.Add<RawImage>(parent, path);
            image.material = new Material(Shader.Find(material)) { name = material };
            return image;
        }

        private static void VideoPlayerPrefab(GameObject root, int model)
        {
            root.AddComponent<RectTransform>();
            BVVideo video = root.AddComponent<BVVideo>();
            video.curr_model = model;
            video.player = root.AddComponent<VideoPlayer>();
            video.player.playOnAwake = false;

            // The 2D canvas (one anaglyph image, or a left and a right image on a split device) and the 3D canvas.
            video.Canvas2DVideo = Build.Add<Canvas>(root, "Canvas2DVideo");
            video.imageBG = Build.Add<Image>(root, "Canvas2DVideo/BG");
            video.imageBGWhite = Build.Add<Image>(root, "Canvas2DVideo/BGWhite");
            video.rawImage = VideoImage(root, "Canvas2DVideo/Video", "Video/Video01");
            video.rawImageLeft = VideoImage(root, "Canvas2DVideo/VideoLeft", "Video/Video01");
            video.rawImageLeft.gameObject.AddComponent<SteroUI>();
            video.rawImageRight = VideoImage(root, "Canvas2DVideo/VideoRight", "Video/Video01");
            video.rawImageRight.gameObject.AddComponent<SteroUI>();
            video.Canvas3DVideo = Build.Add<Canvas>(root, "Canvas3DVideo");
            video.imageBG3D = Build.Add<Image>(root, "Canvas3DVideo/BG");
            video.rawImage3D = VideoImage(root, "Canvas3DVideo/Video", "Video/Video02");
            Build.Hide(video.Canvas3DVideo.gameObject);

            // The menu bar.
            GameObject menu = Build.Node(root, "Menu");
            video.menu = menu;
            video.btnToggleStart = Build.Button(menu, "BtnStart");
            video.btnToggleStop = Build.Button(menu, "BtnPause");
            video.btnStop = Build.Button(menu, "BtnStop");
            video.btnOpenFile = Build.Button(menu, "BtnOpenFile");
            video.btnHelp = Build.Button(menu, "BtnHelp");
            video.bgBtn = Build.Button(menu, "BtnBG");
            video.btnVideoScreen = Build.Button(menu, "BtnVideoScreen");
            video.sliderSound = Build.Add<Slider>(menu, "SliderSound");
            // The volume slider shows the saved film volume when the player opens.
            VideoController volume = root.AddComponent<VideoController>();
            volume.slider_sound = video.sliderSound;
            volume.videoPlayer = video.player;
            video.sliderProgress = Build.Add<Slider>(menu, "SliderProgress");
            video.textPlayTime = Build.Text(menu, "TextPlayTime");
            Build.Button(menu, "BtnVideoType", video, "OnVideoTypeClick");
            video.blackMask = Build.Node(root, "BlackMask", typeof(Image));

            // The size buttons (held down).
            MaterialSetter setter = Build.Add<MaterialSetter>(root, "Setter");
            setter.rect = video.rawImage.rectTransform;
            setter.rectLeft = video.rawImageLeft.rectTransform;
            setter.rectRight = video.rawImageRight.rectTransform;
            setter.rect3D = video.rawImage3D.rectTransform;
            Hold(menu, "BtnBigger", setter.BtnBiggerDown, setter.BtnBiggerUp);
            Hold(menu, "BtnSmaller", setter.BtnSmallerDown, setter.BtnSmallerUp);

            // The source chooser and the file browser (built inactive: FilePath finds its dropdown,
            // title and folder picture by name when it first opens).
            GetVideoFile chooser = Build.Add<GetVideoFile>(root, "SelectVideo");
            video.videoFile = chooser;
            chooser.mobile = Build.Node(chooser.gameObject, "Mobile");
            chooser.localBtn = Build.Button(chooser.mobile, "BtnLocal", chooser, "OnLocalBtnClick");
            chooser.networkBtn = Build.Button(chooser.mobile, "BtnNetwork", chooser, "OnNetworkBtnClick");
            chooser.closeBtn = Build.Button(chooser.mobile, "BtnClose", chooser, "OnCloseClick");
            GameObject files = Build.Hide(Build.Node(chooser.gameObject, "FilePath"));
            FilePath browser = files.AddComponent<FilePath>();
            chooser.filePath = browser;
            browser.videoFile = chooser;
            browser.videoPlayer = video;
            Dropdown disks = Build.Add<Dropdown>(files, "DiskDropdown");
            disks.captionText = Build.Text(disks.gameObject, "Label");
            Build.On(disks.gameObject, browser, "OnDropdownOnValueChanged");
            browser.tilet = Build.Text(files, "TextTilet");
            browser.dirPic = Build.Node(files, "DirImage", typeof(Image));
            browser.Content = Build.Node(files, "Scroll/Content");
            // A row: 0 icon, 1 name, 2 play button with its label; the row itself is the button.
            browser.item = Build.Hide(Build.Node(files, "Item", typeof(Image), typeof(Button)));
            Build.Add<Image>(browser.item, "Icon");
            Build.Text(browser.item, "Name");
            Build.Text(Build.Button(browser.item, "Play").gameObject, "Text");
            Build.Button(files, "BtnBack", browser, "OnBtnExitClick");
            Build.Button(files, "BtnClose", browser, "OnBtnCloseClick");

            // The mode's own panel.
            if (model == (int)VideoScreen.ModelEnum.Simultaneous)
            {
                Simultaneousplayer panel = Build.Add<Simultaneousplayer>(root, "Simultaneous");
                panel.rawImage = video.rawImage;
                panel.rawImageLeft = video.rawImageLeft;
                panel.rawImageRight = video.rawImageRight;
                panel.setter = setter;
                panel.textPlayTime = video.textPlayTime;
                panel.textAlpha = Build.Text(panel.gameObject, "TextAlpha");
                panel.btnAddAlpha = Build.Button(panel.gameObject, "BtnAdd");
                panel.btnMinusAlpha = Build.Button(panel.gameObject, "BtnMinus");
            }
            else if (model == (int)VideoScreen.ModelEnum.Fusion)
            {
                Fusionplayer panel = Build.Add<Fusionplayer>(root, "Fusion");
                panel.outString02 = Build.Text(panel.gameObject, "OutString");
                panel.btnAuto = Build.Button(panel.gameObject, "BtnAuto");
                panel.btnSanKai = Build.Button(panel.gameObject, "BtnSanKai");
                panel.btnJiHe = Build.Button(panel.gameObject, "BtnJiHe");
                panel.btnReset = Build.Button(panel.gameObject, "BtnReset");
            }
            else if (model == (int)VideoScreen.ModelEnum.Stereopsis)
            {
                Steropsisplayer panel = Build.Add<Steropsisplayer>(root, "Stereopsis");
                panel.rawImage = video.rawImage;
                panel.setter = setter;
            }
            else
            {
                Stimulationplayer panel = Build.Add<Stimulationplayer>(root, "Stimulation");
                panel.rawImage = video.rawImage;
                panel.setter = setter;
                panel.canvas = video.Canvas2DVideo;
                video.stimulationplayer = panel;
            }
        }
    }
}
