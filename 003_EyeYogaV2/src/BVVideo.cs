/*
 * Plays a video chosen through a file panel with Unity's VideoPlayer and shows it on RawImages set
 * up for the current training mode in `curr_model`. It can also send training settings to an
 * external casting module, `VideoScreen`. Awake sets up the UI, loads the shared materials and
 * subscribes to player events. It leaves play and pause disabled until `prepareCompleted` fires.
 * PlayVideo sets the URL, calls Prepare and enters a seek state; FinishSeekState clears that state
 * when preparing, seeking or an error ends. Each frame Update syncs casting, refreshes time and
 * progress, hides the menu when idle and may show a loading dialog during long seeks. SetMat picks
 * backgrounds, materials and the stereo canvas from `curr_model`, `deviceType` and `videoD`.
 */
using DG.Tweening;
using Newtonsoft.Json;
using JALLERO.Stero;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using UnityEngine.Events;
using EyeYogaV2.Engine;

/// <summary>
/// 基于Unity VideoPlayer组件播放影片
/// </summary>
public class BVVideo : MonoBehaviour
{	
	/// <summary>
	/// These are static, so they are shared by every instance and loaded only once in Awake; SetMat
	/// builds a new Material from them each time so that setting colours never changes these shared
	/// templates.
	/// </summary>
	public static Material Video01; 
	public static Material Video02;
    /// <summary>
    /// Awake gives `videoFile.filePath` a reference back to this component; OnOpenFileClick opens
    /// its selection panel and VideoTimeOnUpdate reports the end of playback through
    /// `filePath.OnVideoFinish`.
    /// </summary>
    public GetVideoFile videoFile;
    public RawImage rawImage;
	public RawImage rawImageLeft;
	public RawImage rawImageRight;
	public RawImage rawImage3D;
	public Image imageBG;
    public Image imageBGWhite;
    public Image imageBG3D;
	public Canvas Canvas2DVideo;
	public Canvas Canvas3DVideo;
	public Texture textureBG;
	public Stimulationplayer stimulationplayer;
    public AudioClip btnClip;


    public VideoPlayer player;								// 播放器
	public RectTransform rect;								// 播放器尺寸调节拖拽物
	public GameObject menu;									// 菜单
	public Button btnToggleStop,							// 暂停按钮
				  btnToggleStart,							// 启动按钮
				  btnStop,									// 停止按钮
                  btnOpenFile,                               // 打开文件按钮
                  btnHelp,                                  // 帮助文档按钮
                  bgBtn ,                                   // 更换背景按钮
				  btnVideoScreen;                                 //屏幕视频按钮   
	public GameObject rotateTip;                            // 调节UI提示
    public GameObject blackMask;							// 遮罩

	public Slider sliderSound,								// 音量控制拉条
				  sliderProgress;							// 进度拉条
	public Text textPlayTime;								// 播放时间

	/// <summary>
	/// PlayVideo copies this into `player.url` just before Prepare, so it must be set before
	/// PlayVideo is called.
	/// </summary>
	public string videoURL;
	public int videoType;
	/// <summary>
	/// PlayVideo stores its argument minus one here, so an argument of 2 gives 1, which SetMat
	/// treats as the 3D branch in Stereopsis mode; OnVideoTypeClick flips it between 0 and 1.
	/// </summary>
	public int videoD = 0;  //1为3D视频,0为2D

	//VideoScreen 全局变量
	public int curr_model;
	/// <summary>
	/// While casting in Stimulation mode this steps through 1 to 8; `curr_band_color` steps through
	/// 0 to 2, and `time_band` counts seconds toward each 15-second step.
	/// </summary>
	public int curr_band;
	public int curr_band_color;
	public float time_band;
	public float time_band_color;

    /// <summary>
    /// `idleTimeRemain` counts down from `idleTime` while there is no input, and any input resets
    /// it to 5 seconds.
    /// </summary>
    private float idleTime = 5f , idleTimeRemain = 5f;
	private bool isIdle;
    /// <summary>
    /// A seek must run longer than this many seconds before the loading dialog appears.
    /// </summary>
    private float seekCondition = 1f;
    /// <summary>
    /// This is the casting notice opened by ShowMessage and closed by CallBackExit.
    /// </summary>
    private MessageBoxUnit message; //VideoScreen 投屏
	/// <summary>
	/// A non-null value means the loading dialog is currently shown; both close paths set it back
	/// to null.
	/// </summary>
	private MessageBoxUnit messagePrepare;
	/// <summary>
	/// `isSeeking` stays true from StartSeekState until FinishSeekState; `isCloseMsg` stops the
	/// loading dialog from reopening after the user closed it during the same seek.
	/// </summary>
	private bool isSeeking;
	private bool isCloseMsg;
	private float seekingTime;
	#region Ext Methods/Functions
	private void Awake()
	{
		BVController.InitUI();
		BVController.UI.SetAllEnables(false);
		BVController.UI.EnableCloseBtn = true;
		BVController.UI.EnableStopTips = true;
		BVController.UI.EnableRankPanel = false;
		BVController.UI.OnQuiteGame = OnQuitGame;
		BVController.LoadCheckData();
        // This gives the file-path component a reference to this player before the file panel
        // opens below.
        videoFile.filePath.videoPlayer = this;
		// Listeners are attached here, so `curr_model` must already be set, because it decides
		// which handler the cast button gets.
		SetListeners();
        if (Video01 == null)
        {
            Video01 = Resources.Load<Material>("Video/Video01");
        }
        if (Video02 == null)
        {
            Video02 = Resources.Load<Material>("Video/Video02");
        }
        // The file selection panel opens as soon as the component wakes.
        OnOpenFileClick();
        sliderProgress.value = 0f;
        isIdle = false;
        // The prepare, seek and error handlers all call FinishSeekState; the other handlers only
        // log.
        player.clockResyncOccurred += Player_clockResyncOccurred;
        player.errorReceived += Player_errorReceived;
        player.frameDropped += Player_frameDropped;
        player.frameReady += Player_frameReady;
        player.loopPointReached += Player_loopPointReached;
        player.prepareCompleted += Player_prepareCompleted;
        player.seekCompleted += Player_seekCompleted;
        player.started += Player_started;
        // Any seek state is cleared before the first Prepare.
        FinishSeekState();
        btnToggleStart.gameObject.SetActive(true);
        btnToggleStop.gameObject.SetActive(false);
        // Both toggle buttons stay disabled and dimmed to 60% alpha until Player_prepareCompleted
        // enables them at full alpha.
        btnToggleStart.enabled = false;
        btnToggleStop.enabled = false;
        btnToggleStart.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.6f);
        btnToggleStop.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.6f);

        // The cast button is shown only on Windows; CallBackExit uses FindWindow and ShowWindow.
        if (Loading.IsWindows)
        {
            btnVideoScreen.gameObject.SetActive(true);
        }
        else
        {
            btnVideoScreen.gameObject.SetActive(false);
        }
    }

    private void Player_clockResyncOccurred(VideoPlayer source, double seconds)
    {
        Debug.Log("Player_clockResyncOccurred " + seconds);
    }

    private void Player_errorReceived(VideoPlayer source, string message)
    {
        Debug.LogError("Player_errorReceived " + message);
        // Ending the seek state closes any loading dialog before the error text is shown.
        FinishSeekState();
        MessageBox.ShowMessageBox(message, null, null, MessageBox.Style.OKAndClose, MessageBox.MessageLavel.None);
    }

    private void Player_frameDropped(VideoPlayer source)
    {
        Debug.Log("Player_frameDropped");
    }

    private void Player_frameReady(VideoPlayer source, long frameIdx)
    {
        Debug.Log("Player_frameReady " + frameIdx);
    }

    private void Player_loopPointReached(VideoPlayer source)
    {
        Debug.Log("Player_loopPointReached");
    }

    private void Player_prepareCompleted(VideoPlayer source)
    {
        Debug.Log("Player_prepareCompleted");
        // Once preparation ends, playback starts on its own, the toggle buttons become active and
        // the BVController timer starts, so training time is counted only once the video is ready.
        FinishSeekState();
        player.Play();
        btnToggleStart.gameObject.SetActive(false);
        btnToggleStop.gameObject.SetActive(true);
        btnToggleStart.enabled = true;
        btnToggleStop.enabled = true;
        btnToggleStart.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        btnToggleStop.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        BVController.StartTime();
    }

    private void Player_seekCompleted(VideoPlayer source)
    {
        Debug.Log("Player_seekCompleted");
        FinishSeekState();
    }

    private void Player_started(VideoPlayer source)
    {
        Debug.Log("Player_started");
    }

    // Use this for initialization
    void Start()
	{
		// Start applies the 2D setup first; PlayVideo runs SetMat again with the chosen `videoD`.
		videoD = 0;
		SetMat();
		// Mode 1 initialises AlphaManager and mode 2 initialises the movement controller; other
		// modes skip both.
		if (curr_model == 1)
		{
			AlphaManager.Init();
		}
		else if (curr_model == 2)
		{
			BVController.Instance.move.Init();
		}

		// `waitForFirstFrame` holds the clock until the first frame is ready and `skipOnDrop` lets
		// the player skip frames to keep up. Direct audio output is what lets ChangeVol set the
		// volume with SetDirectAudioVolume.
		player.waitForFirstFrame = true;
		player.skipOnDrop = true;
		player.audioOutputMode = VideoAudioOutputMode.Direct;

		InitVideoRect();
	}

	/// <summary>
	/// 初始化视频的大小
	/// </summary>
	private void InitVideoRect()
	{
		// Each of the four RawImages, when assigned, gets the same size: the saved width and
		// height if both PlayerPrefs keys exist, otherwise 960 by 740.
		if (rawImage != null)
		{ 
			if (PlayerPrefs.HasKey("video_sizeDelta_width") && PlayerPrefs.HasKey("video_sizeDelta_height"))
			{
				rawImage.GetComponent<RectTransform>().sizeDelta = new Vector2(
					PlayerPrefs.GetFloat("video_sizeDelta_width"), 
					PlayerPrefs.GetFloat("video_sizeDelta_height"));
			}
			else
			{
				rawImage.GetComponent<RectTransform>().sizeDelta = new Vector2(960,740);
			}
		}
		if (rawImage3D != null)
		{
			if (PlayerPrefs.HasKey("video_sizeDelta_width") && PlayerPrefs.HasKey("video_sizeDelta_height"))
			{
				rawImage3D.GetComponent<RectTransform>().sizeDelta = new Vector2(
					PlayerPrefs.GetFloat("video_sizeDelta_width"),
					PlayerPrefs.GetFloat("video_sizeDelta_height"));
			}
			else
			{
				rawImage3D.GetComponent<RectTransform>().sizeDelta = new Vector2(960, 740);
			}
		}
		if (rawImageLeft != null)
		{
			if (PlayerPrefs.HasKey("video_sizeDelta_width") && PlayerPrefs.HasKey("video_sizeDelta_height"))
			{
				rawImageLeft.GetComponent<RectTransform>().sizeDelta = new Vector2(
					PlayerPrefs.GetFloat("video_sizeDelta_width"),
					PlayerPrefs.GetFloat("video_sizeDelta_height"));
			}
			else
			{
				rawImageLeft.GetComponent<RectTransform>().sizeDelta = new Vector2(960, 740);
			}
		}
		if (rawImageRight != null)
		{
			if (PlayerPrefs.HasKey("video_sizeDelta_width") && PlayerPrefs.HasKey("video_sizeDelta_height"))
			{
				rawImageRight.GetComponent<RectTransform>().sizeDelta = new Vector2(
					PlayerPrefs.GetFloat("video_sizeDelta_width"),
					PlayerPrefs.GetFloat("video_sizeDelta_height"));
			}
			else
			{
				rawImageRight.GetComponent<RectTransform>().sizeDelta = new Vector2(960, 740);
			}
		}
	}

	/// <summary>
	/// 设置按钮监听函数
	/// </summary>
	private void SetListeners()
	{
        // `bgBtn` is optional, but every other control used below must be assigned in the scene.
        if (bgBtn != null)
        {
            bgBtn.onClick.AddListener(OnShowHideBGClick);
        }
		btnStop.onClick.AddListener(OnBtnStopClick);
		btnOpenFile.onClick.AddListener(OnOpenFileClick);
		btnHelp.onClick.AddListener(OnBtnHelpClick);
		btnToggleStart.onClick.AddListener(OnBtnToStart);
		btnToggleStop.onClick.AddListener(OnBtnToPause);
		sliderSound.onValueChanged.AddListener(ChangeVol);
		sliderProgress.onValueChanged.AddListener(OnSliderProgressValueChanged);
        // In the ALB version the cast button is left with no listeners. Otherwise it gets one
        // handler chosen by `curr_model`, and an unknown mode falls back to Simultaneous.
        if (Loading.IsALBVersion)
        {
            if (btnVideoScreen != null)
            {
                btnVideoScreen.onClick.RemoveAllListeners();
            }
        }
        else {
            if (btnVideoScreen != null)
            {
                // Clearing the runtime listeners first makes sure exactly one cast handler is
                // attached.
                btnVideoScreen.onClick.RemoveAllListeners();
                switch (curr_model)
                {
                    case (int)VideoScreen.ModelEnum.Simultaneous:
                        btnVideoScreen.onClick.AddListener(ScreenSimultaneous);
                        break;
                    case (int)VideoScreen.ModelEnum.Fusion:
                        btnVideoScreen.onClick.AddListener(ScreenFusion);
                        break;
                    case (int)VideoScreen.ModelEnum.Stereopsis:
                        btnVideoScreen.onClick.AddListener(ScreenStereopsis);
                        break;
                    case (int)VideoScreen.ModelEnum.Stimulation:
                        btnVideoScreen.onClick.AddListener(ScreenStimulation);
                        break;
                    default:
                        btnVideoScreen.onClick.AddListener(ScreenSimultaneous);
                        break;
                }
            }
            else
            {
                Debug.Log("GetVideoFile.getVideoFile.btnVideoScreen == NULL !!!");
            }
        }
	}

	private void Update()
	{
		// The four handlers run in a fixed order each frame: casting sync, time and progress, idle
		// menu, then seek dialog.
		VideoScreenOnUpdate();
		VideoTimeOnUpdate();
		VideoIdleOnUpdate();
		VideoSeekOnUpdate();

		// 20230619修改bug,换需改选浏览影片模式时 正常浏览视频，颜色不一致
		if (curr_model == 1 && SteroController.deviceType == 0)
		{
            rawImage.material.SetColor("_ColorLeft", SteroColor.ColorLeft);
            rawImage.material.SetColor("_ColorRight", SteroColor.ColorRight);
        }
    }

	/// <summary>
	/// VideoScreen投屏一直读取的数据
	/// </summary>
	private void VideoScreenOnUpdate()
	{
        // This runs only while casting. Once `TreatManager.UseTime` reaches zero or below, casting
        // ends, the timer stops and nothing else runs this frame.
        if (VideoScreen.isStarted)
        {
            if (TreatManager.UseTime <= 0)
            {
                VideoScreen.ExitTrain();
                BVController.StopTime();
                return;
            }

			// In Fusion mode the movement offsets are sent to the cast every frame. The cast's up
			// and down key states press the movement buttons, and releases are sent only when
			// `move` is not in auto mode.
			if(curr_model == (int)VideoScreen.ModelEnum.Fusion)
			{
				if (BVController.Instance.move != null)
				{
					VideoScreen.SetParam((int)VideoScreen.ParamEnum.Fusion_Offset, BVController.Instance.move.offset);
					VideoScreen.SetParam((int)VideoScreen.ParamEnum.Fusion_BgOffset, BVController.Instance.move.offsetBG);
					if (VideoScreen.GetKeUpPress() == 1) 
					{
						BVController.Instance.move.BtnSanKaiDown();
					}
					else
					{
						if (!BVController.Instance.move.isAuto)
							BVController.Instance.move.BtnSanKaiUp();
					}

					if (VideoScreen.GetKeDownPress() == 1)
					{
						BVController.Instance.move.BtnJiHeDown();
					}
					else
					{
						if (!BVController.Instance.move.isAuto)
							BVController.Instance.move.BtnJiHeUp();
					}
				}
			}
			else if(curr_model == (int)VideoScreen.ModelEnum.Stimulation)
			{
				// Subtracting 15 keeps the remainder, so 15.02 becomes 0.02. The band wraps from 8
				// back to 1 and the colour from 2 back to 0. The side is 0 or 1, because the
				// integer Range excludes its maximum.
				time_band += Time.deltaTime;
				if (time_band >= 15f)
				{
					time_band -= 15f;
					curr_band++;
					if(curr_band > 8)
					{
						curr_band = 1;
					}
					VideoScreen.SetModel((int)VideoScreen.ModelEnum.Stimulation, curr_band);

					curr_band_color++;
					if (curr_band_color > 2)
					{
						curr_band_color = 0;
					}
					VideoScreen.SetModel((int)VideoScreen.ParamEnum.Stimulation_BandColor, curr_band_color);

                    int side = UnityEngine.Random.Range(0, 2);
                    VideoScreen.SetModel((int)VideoScreen.ParamEnum.Stimulation_BandSide, side);
				}
			}
        }
	}

	/// <summary>
	/// 更新视频时间,视频进度条，否则暂停后视频进度条还是会走
	/// </summary>
	private void VideoTimeOnUpdate()
	{
		// Nothing updates while paused or stopped. Times are shown as hh:mm:ss, so 75.4 seconds of
		// 3600 reads 00:01:15/01:00:00.
		if (player.isPlaying)
		{
			{
				System.TimeSpan t = TimeSpan.FromSeconds(player.time);
				System.TimeSpan T = TimeSpan.FromSeconds(player.length);
				textPlayTime.text = string.Format("{0:D2}:{1:D2}:{2:D2}/{3:D2}:{4:D2}:{5:D2}", t.Hours, t.Minutes, t.Seconds, T.Hours, T.Minutes, T.Seconds);
			}
			{
				// The slider is not written during a seek, so it does not jump back while the
				// player moves to the new time.
				if (player.isPlaying && !isSeeking)
				{
					sliderProgress.value = (float)(player.time / player.length);
				}
			}
			// Playback within about 0.1 seconds of the end counts as finished. For example, time
			// 119.95 of length 120.0 stops the player and tells `filePath` the video has finished.
			if (player.time + 0.10000000149011612 >= player.length )
			{
				player.Stop();
				videoFile.filePath.OnVideoFinish();
			}
		}
	}

	/// <summary>
	/// 判断UI空闲时间，显示影片的菜单等
	/// </summary>
	private void VideoIdleOnUpdate()
	{
		// Any key, the left mouse button or mouse movement above 0.05 on either axis resets the
		// countdown, and if the menu was hidden, it slides back to y 0 over one second with
		// DOTween.
		if (Input.anyKey || Input.GetMouseButton(0) || Mathf.Abs(Input.GetAxis("Mouse X")) > 0.05 || Mathf.Abs(Input.GetAxis("Mouse Y")) > 0.05)
		{
			idleTimeRemain = idleTime;
			if (isIdle)
			{
				menu.GetComponent<RectTransform>().DOAnchorPosY(0, 1f);
				isIdle = false;
			}
		}
		else
		{
			// The countdown drops by `fixedDeltaTime` each rendered frame, not by real frame time,
			// so with a `fixedDeltaTime` of 0.02 the 5-second budget lasts 250 frames.
			idleTimeRemain -= Time.fixedDeltaTime;
			if (idleTimeRemain < 0 && !isIdle)
			{
				// `isIdle` makes sure the hide tween starts only once and not again every frame.
				menu.GetComponent<RectTransform>().DOAnchorPosY(-100, 1f);
				isIdle = true;
			}
		}
	}
	private void VideoSeekOnUpdate()
	{
		if (isSeeking)
		{
			// The loading dialog opens once the seek has lasted longer than `seekCondition`. It
			// opens only if no dialog is shown and the user has not closed one during this seek;
			// its OK button calls ClosePrepareMessage.
			seekingTime += Time.deltaTime;
			if (seekingTime > seekCondition
				&& this.messagePrepare == null
				&& !this.isCloseMsg)
			{
				this.messagePrepare = MessageBox.ShowMessageBox("正在加载视频数据中...", ClosePrepareMessage, null, MessageBox.Style.OK, MessageBox.MessageLavel.Info);
			}
		}
	}

	/// <summary>
	/// 播放影片
	/// </summary>
	/// <param name="videoD">  //1为3D视频,0为2D </param>
	public void PlayVideo(int videoD) {
		// Prepare runs asynchronously. StartSeekState lets a slow preparation show the loading
		// dialog, and Player_prepareCompleted then starts playback.
		blackMask.SetActive(false);
		player.source = VideoSource.Url;
		player.url = videoURL;
		player.Prepare();
		StartSeekState();
		if (curr_model == (int)VideoScreen.ModelEnum.Fusion)
		{
			// In Fusion mode the movement state is reset for each new video.
			BtnSanKaiJiHeClick();
		}
		// For example, an argument of 1 gives `videoD` 0, which selects the 2D layout in SetMat.
		this.videoD = videoD - 1;
		SetMat();
	}
	
	/// <summary>
	/// 设置显示
	/// </summary>
	private void SetMat()
	{
		// Before choosing a branch, SetMat always sets stereo type 1 and recalculates the left and
		// right colours.
		SteroController.steroType = 1;
		SteroColor.Change(SteroController.steroType, SteroController.modelType);
		// Simultaneous mode on device 0 uses one RawImage with a copy of `Video01` tinted with
		// both colours. On device 1 it uses two RawImages, tags each with a side and hands the
		// canvas to SteroController.
		if (curr_model == (int)VideoScreen.ModelEnum.Simultaneous)
		{
			AlphaManager.IsEnable = true;
			imageBG.gameObject.SetActive(false);
            imageBGWhite.gameObject.SetActive(false);
			if (SteroController.deviceType == 0)
			{
				rawImage.gameObject.SetActive(true);
				rawImageLeft.gameObject.SetActive(false);
				rawImageRight.gameObject.SetActive(false);
				// A fresh copy is made on every call, so the shared `Video01` template is never
				// changed.
				rawImage.material = new Material(Video01);
				rawImage.material.SetColor("_ColorLeft", SteroColor.ColorLeft);
				rawImage.material.SetColor("_ColorRight", SteroColor.ColorRight);
                Canvas2DVideo.worldCamera = Camera.main;
			}
			else if (SteroController.deviceType == 1)
			{
				rawImage.gameObject.SetActive(false);
				rawImageLeft.gameObject.SetActive(true);
				rawImageRight.gameObject.SetActive(true);
				rawImageLeft.GetComponent<SteroUI>().steroSide = SteroSide.LeftSide;
				rawImageRight.GetComponent<SteroUI>().steroSide = SteroSide.RightSide;
				SteroController.UseHalfMixer = true;
				SteroController.UseUIObjectActive = true;
				SteroController.GameCanvas = Canvas2DVideo;
				SteroController.ApplyChange();
			}
		}
		else if (curr_model == (int)VideoScreen.ModelEnum.Fusion)
		{
			imageBG.gameObject.SetActive(true);
            imageBGWhite.gameObject.SetActive(false);
            imageBGWhite.GetComponent<Image>().color = new UnityEngine.Color(GameParam.video_bg_gray, GameParam.video_bg_gray, GameParam.video_bg_gray, 255);
            SteroController.GameCanvas = Canvas2DVideo;
			BVController.ChangeTreatToCurrent();
		}
		else if (curr_model == (int)VideoScreen.ModelEnum.Stereopsis)
		{
			imageBG.gameObject.SetActive(true);
            imageBGWhite.gameObject.SetActive(false);
            imageBGWhite.GetComponent<Image>().color = new UnityEngine.Color(GameParam.video_bg_gray, GameParam.video_bg_gray, GameParam.video_bg_gray, 255);
            // A 2D video uses the 2D canvas. A 3D video on device 0 switches to the 3D canvas with
            // a copy of `Video02`. A 3D video on any other device type leaves the canvases
            // unchanged.
            if (videoD == 0)
			{
				Canvas2DVideo.gameObject.SetActive(true);
				Canvas3DVideo.gameObject.SetActive(false);
				SteroController.GameCanvas = Canvas2DVideo;
				BVController.ChangeTreatToCurrent();
			}
			else if(videoD == 1)
			{
				if (SteroController.deviceType == 0)
				{
					Canvas2DVideo.gameObject.SetActive(false);
					Canvas3DVideo.gameObject.SetActive(true);
					rawImage3D.material = new Material(Video02);
					rawImage3D.material.SetColor("_ColorLeft", SteroColor.ColorLeft);
					rawImage3D.material.SetColor("_ColorRight", SteroColor.ColorRight);
					SteroController.ChangeNormal();
				}
			}
		}
		else   //刺激图
		{
			imageBG.gameObject.SetActive(false);
            imageBGWhite.gameObject.SetActive(true);
            imageBGWhite.GetComponent<UnityEngine.UI.Image>().color = UnityEngine.Color.white; 
			SteroController.GameCanvas = Canvas2DVideo;
			BVController.ChangeTreat((int)TreatProcess.ParseEnum.ModelParse_twinkle);
		}


        // The LTS parameter panel is closed whichever branch ran.
        BVController.UI.CloseLTSParamRect();
    }

	/// <summary>
	/// 退出游戏
	/// </summary>
	private void OnQuitGame()
	{
        // Quitting only hides the `videoFile.mobile` object.
        videoFile.mobile.SetActive(false);
    }

	#region Seek状态

	/// <summary>
	/// 准备消息框关闭
	/// </summary>
	private void ClosePrepareMessage()
	{
		// Setting `isCloseMsg` stops VideoSeekOnUpdate from opening the dialog again until the
		// next StartSeekState.
		if (this.messagePrepare != null)
		{
			this.isCloseMsg = true;
			MessageBox.Close(this.messagePrepare);
			this.messagePrepare = null;
		}
	}

	/// <summary>
	/// 开始seek状态
	/// </summary>
	private void StartSeekState()
	{
		// PlayVideo and slider seeks call this; it restarts the timer from zero and allows the
		// dialog to appear again.
		this.isSeeking = true;
		this.isCloseMsg = false;
		this.seekingTime = 0;
	}

	/// <summary>
	/// 结束seek状态
	/// </summary>
	private void FinishSeekState()
	{
		// Called from Awake and from the prepare, seek-complete and error handlers, this also
		// closes any loading dialog that is still open.
		Debug.Log("seekingTime : " + this.seekingTime);
		this.isSeeking = false;
		this.isCloseMsg = false;
		this.seekingTime = 0;
		if (this.messagePrepare != null)
		{
			MessageBox.Close(this.messagePrepare);
			this.messagePrepare = null;
		}
	}

	#endregion

	#endregion

	#region VideoScreen Method

	/// <summary>
	/// Each cast handler registers its callbacks on VideoScreen before StartTrain, then shows the
	/// casting notice that CallBackExit later closes.
	/// </summary>
	public void ScreenSimultaneous()
	{
        VideoScreen.CbSetParam = SetParamSimultaneous;
		VideoScreen.CbExit = CallBackExit;
		VideoScreen.StartTrain();
		ShowMessage();
	}

	public void ScreenFusion()
	{
        VideoScreen.CbSetParam = SetParamFusion;
		VideoScreen.CbExit = CallBackExit;
		VideoScreen.CbEnter_Release = Enter_Release;
		VideoScreen.CbA_Release = BtnA_Release;
		// Fusion also resets the movement state and stops any tip before casting starts.
		BtnSanKaiJiHeClick();
		TipsController.StopPlay();
		VideoScreen.StartTrain();
		//  添加投屏
		ShowMessage();
	}
	public void ScreenStereopsis()
	{
        VideoScreen.CbSetParam = SetParamStereopsis;
        VideoScreen.CbExit = CallBackExit;
		
		VideoScreen.StartTrain();
		//  添加投屏
		ShowMessage();
	}
	public void ScreenStimulation()
	{
		VideoScreen.CbSetParam = SetParamStimulation;
		VideoScreen.CbExit = CallBackExit;
		// The band and colour restart at 1 and 0 so that SetParamStimulation sends these starting
		// values; `time_band` keeps its current value.
		curr_band = 1;
		curr_band_color = 0;
		VideoScreen.StartTrain();
		//  添加投屏
		ShowMessage();
	}


	/// <summary>
	/// The attribute marks the method as a callback that native code can call in ahead-of-time
	/// builds. Parameter callbacks return "0" and the others return "1".
	/// </summary>
	[AOT.MonoPInvokeCallback(typeof(UnityCallBack))]
	public string SetParamSimultaneous(string s)
	{
		// Loads the adjustment stored under the given key and sends its alpha and E values with a
		// fixed background alpha of 0.65.
		TreatManager.AdjuectData data = TreatManager.AdjustSetting("simultaneousvisioncheck");
        VideoScreen.SetParam((int)VideoScreen.ParamEnum.TrainModel, (float)VideoScreen.ModelEnum.Simultaneous);
        VideoScreen.SetParam((int)VideoScreen.ParamEnum.Simultaneous_LineAlpha, data.Alpha);
        VideoScreen.SetParam((int)VideoScreen.ParamEnum.Simultaneous_BgAlpha, 0.65f);
        VideoScreen.SetParam((int)VideoScreen.ParamEnum.LineE, data.E);
		VideoScreen.SetModel((int)VideoScreen.ModelEnum.Fusion, SteroController.modelType);
		SetParamLang();
		return "0";
	}

	[AOT.MonoPInvokeCallback(typeof(UnityCallBack))]
	public string SetParamFusion(string s)
	{
		BVController.Instance.move.OnState7 = null;
		TreatManager.AdjuectData data = TreatManager.AdjustSetting("fusioncheck");
        VideoScreen.SetParam((int)VideoScreen.ParamEnum.TrainModel, (float)VideoScreen.ModelEnum.Fusion);
        VideoScreen.SetParam((int)VideoScreen.ParamEnum.Fusion_BgAlpha, 0.65f);
		VideoScreen.SetModel((int)VideoScreen.ModelEnum.Fusion, SteroController.modelType);
		SetParamLang();
		return "0";
	}

	[AOT.MonoPInvokeCallback(typeof(UnityCallBack))]
	public string SetParamStereopsis(string s)
	{
		TreatManager.AdjuectData data = TreatManager.AdjustSetting("stereopsischeck");
        VideoScreen.SetParam((int)VideoScreen.ParamEnum.TrainModel, (float)VideoScreen.ModelEnum.Stereopsis);
        VideoScreen.SetParam((int)VideoScreen.ParamEnum.Stereopsis_BgAlpha, 0.65f);
        // The stereo spacing is sent as the negative of `data.disPix`.
        VideoScreen.SetParam((int)VideoScreen.ParamEnum.Stereopsis_Space, -data.disPix);
		VideoScreen.SetParam((int)VideoScreen.ParamEnum.Stereopsis_Offset, 20);
		VideoScreen.SetModel((int)VideoScreen.ModelEnum.Fusion, SteroController.modelType);
		SetParamLang();
		return "0";
	}

	[AOT.MonoPInvokeCallback(typeof(UnityCallBack))]
	public string SetParamStimulation(string s)
	{
		// The returned adjustment is not used; only the band width and the current band and colour
		// are sent.
		TreatManager.AdjustSetting("visualchack");
        VideoScreen.SetParam((int)VideoScreen.ParamEnum.TrainModel, (float)VideoScreen.ModelEnum.Stimulation);
        VideoScreen.SetParam((int)VideoScreen.ParamEnum.LineE, SteroController.bandWidth);
		VideoScreen.SetModel((int)VideoScreen.ModelEnum.Stimulation, curr_band);
        VideoScreen.SetModel((int)VideoScreen.ParamEnum.Stimulation_BandColor, curr_band_color);
        SetParamLang();
		return "0";
	}

	[AOT.MonoPInvokeCallback(typeof(UnityCallBack))]
	public string CallBackExit(string s)
	{
		Debug.Log("CallBackExit");
		BVController.StopTime();
		// The timer stops, this application's window is found by its product name and shown, and
		// the casting notice closes.
		VideoScreen.ShowWindow(VideoScreen.FindWindow(null, Application.productName), 3);
		MessageBox.Close(message);
		return "1";
	}

	[AOT.MonoPInvokeCallback(typeof(UnityCallBack))]
	public string Enter_Release(string s)
	{
		Debug.Log("Enter_Release");
		// The smile button resets the movement queue, restarts from its first state and plays the
		// instruction tip.
		SmalieClick();
        return "1";
	}

	[AOT.MonoPInvokeCallback(typeof(UnityCallBack))]
	public string Btn1_Release(string s)
	{
		Debug.Log("1_Release");
		return "1";
	}

	[AOT.MonoPInvokeCallback(typeof(UnityCallBack))]
	public string Btn2_Release(string s)
	{
		Debug.Log("2_Release");
		return "1";
	}

	[AOT.MonoPInvokeCallback(typeof(UnityCallBack))]
	public string Btn3_Release(string s)
	{
		Debug.Log("3_Release");
		return "1";
	}

	[AOT.MonoPInvokeCallback(typeof(UnityCallBack))]
	public string BtnA_Release(string s)
	{
		Debug.Log("A_Release");
		BtnSanKaiJiHeClick();
		return "1";
	}

    /// VideoScreen投屏设置语言
    private void SetParamLang()
    {
        // Any language key other than cn or en falls back to cn.
        if (TipsController.curr_words_key == "cn")
        {
            VideoScreen.SetParam((int)VideoScreen.ParamEnum.Lang, (int)VideoScreen.LangEum.cn);
        }
        else if (TipsController.curr_words_key == "en")
        {
            VideoScreen.SetParam((int)VideoScreen.ParamEnum.Lang, (int)VideoScreen.LangEum.en);
        }
        else
        {
            VideoScreen.SetParam((int)VideoScreen.ParamEnum.Lang, (int)VideoScreen.LangEum.cn);
        }
    }

    private void ShowMessage()
	{
		// The notice is created with Style.None and is closed only by CallBackExit.
		message = MessageBox.ShowMessageBox("您正在使用投屏功能，如果想要退出此模式，请切换回桌面并按ESC键。", null, null, MessageBox.Style.None, MessageBox.MessageLavel.Warn);
	}

	/// <summary>
	/// Restarts the timer and puts the movement controller back to its initial values. InitQueue
	/// must leave at least one state, because Dequeue takes the first one before InitMaxValue runs.
	/// </summary>
	public void BtnSanKaiJiHeClick()
	{
		BVController.StartTime();
		BVController.Instance.move.scale = 1;
		BVController.Instance.move.isAuto = true;
		BVController.Instance.move.offset = 0;
		BVController.Instance.move.offsetBG = 0;
		BVController.Instance.move.model = 3;
		BVController.Instance.move.isContinue = true;
		BVController.Instance.move.stopTime = 0;
		BVController.Instance.move.InitQueue();
		BVController.Instance.move.state = BVController.Instance.move.stateQueue.Dequeue();
		BVController.Instance.move.InitMaxValue();
    }
	public void OnState7()
	{

	}

	public void SmalieClick()
	{
		// This matches the reset in BtnSanKaiJiHeClick but keeps the other movement fields as they
		// are.
		BVController.Instance.move.ButtonReset();
		BVController.Instance.move.InitQueue();
		BVController.Instance.move.state = BVController.Instance.move.stateQueue.Dequeue();
		TipsController.Play("当一幅图变成两幅图时请点击笑脸");
	}
	#endregion

	#region Btns

	/// <summary>
	/// 播放进度条的值发生改变
	/// </summary>
	/// <param name="val"></param>
	private void OnSliderProgressValueChanged(float val)
	{
        // A seek happens only when the left button goes down in the same frame as the change.
        // Programmatic slider updates from VideoTimeOnUpdate never seek. A value of 0.25 on a
        // 200-second video seeks to 50 seconds.
        if (Input.GetMouseButtonDown(0))
        {
			if (player.canSetTime)
			{
				player.time = val * player.length;
				StartSeekState();
			}
			else
            {
				Debug.Log("player.canSetTime :" + player.canSetTime);
            }
        }
	}

	/// <summary>
	/// 开始按钮
	/// </summary>
	private void OnBtnToStart()
	{
		// Resuming restarts the BVController timer and unpauses the movement controller along with
		// the player.
		player.Play();
		BVController.StartTime();

		BVController.Instance.move.pause = false;
		btnToggleStart.gameObject.SetActive(false);
		btnToggleStop.gameObject.SetActive(true);
	}

	/// <summary>
	/// 暂停按钮
	/// </summary>
	private void OnBtnToPause()
	{
		// Pausing stops the timer and the movement controller as well as the player.
		player.Pause();
		BVController.StopTime();
		BVController.Instance.move.pause = true;
		btnToggleStart.gameObject.SetActive(true);
		btnToggleStop.gameObject.SetActive(false);
	}

	/// <summary>
	/// 帮助文档按钮
	/// </summary>
	private void OnBtnHelpClick()
	{
		BVController.UI.OpenHelpTips();
	}

	/// <summary>
	/// 停止按钮
	/// </summary>
	private void OnBtnStopClick()
	{
		// Only the player and the buttons change here; the BVController timer and `move.pause`
		// keep their current values.
		player.Stop();
		btnToggleStart.gameObject.SetActive(true);
		btnToggleStop.gameObject.SetActive(false);
	}

	/// <summary>
	/// 选择文件
	/// </summary>
	private void OnOpenFileClick()
	{
		videoFile.OpenSelectPanel();
	}

	/// <summary>
	/// 声音数值改变
	/// </summary>
	/// <param name="v"></param>
	private void ChangeVol(float v)
	{
		// The volume is saved as text under "Sound_BG" and applied to audio track 0, which works
		// because Start set Direct output.
		Edata.SetData("Sound_BG", v.ToString());
		player.SetDirectAudioVolume(0, v);
	}
    #region 调节UI提示框

    private void OnRotateTipEnter()
    {
        rotateTip.SetActive(true);
    }

    private void OnRotateTipLeave()
    {
        rotateTip.SetActive(false);
    }

    #endregion
    #endregion
    #region BottomBar

    /// <summary>
    /// Any value other than 0 becomes 0, then SetMat rebuilds the display for the new value.
    /// </summary>
    public void OnVideoTypeClick()
	{
		if (videoD == 0)
		{
			videoD = 1;
		}
		else
		{
			videoD = 0;
		}
		SetMat();
	}

	public void OnShowHideBGClick()
	{
        // `imageBG` and `imageBGWhite` swap visibility, while `imageBG3D` is toggled on its own,
        // whatever the other two are doing.
        if (imageBG.gameObject.activeInHierarchy)
        {
            imageBG.gameObject.SetActive(false);
            imageBGWhite.gameObject.SetActive(true);
        }
        else
        {
            imageBG.gameObject.SetActive(true);
            imageBGWhite.gameObject.SetActive(false);
        }
        if (imageBG3D.gameObject.activeInHierarchy)
        {
            imageBG3D.gameObject.SetActive(false);
        }
        else
        {
            imageBG3D.gameObject.SetActive(true);
        }
    }

	#endregion

    public float volume_sound;
}
