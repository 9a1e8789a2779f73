/*
 * Demo scene that shows stereo output built from two fixed view textures, steered by eye tracking
 * on the webcam that AutoStereo opens. Start activates AutoStereo before anything reads
 * AutoStereo.webCamTexture, then loads the calibration file and connects the webcam to
 * RunEyeTracking. Update runs tracking only on frames with a new webcam image, passes found eye
 * positions to AutoStereo.Calibration and displays AutoStereo.Result. OnDestroy releases
 * AutoStereo.
 */
using UnityEngine;
using UnityEngine.UI;
using zentaRo;

public class Example3D : MonoBehaviour
{
    public RawImage imgCameraPreview, imgResult;
    public Text textEyeInfo,textSize,textDeviceInfo,textFPS,textDeltaResult;

    public Texture InputLeftView;
    public Texture InputRightView;

    
    // Start is called before the first frame update
    void Start()
    {
        Vector2Int screenDim = new Vector2Int(Screen.width, Screen.height);
        // The result image is sized to the same screen resolution that is passed to AutoStereo.
        imgResult.rectTransform.sizeDelta = screenDim;

        AutoStereo.Activate(screenDim);
        DeltaManager dm = new DeltaManager();
        dm.ReadSsvDocument();

        textDeltaResult.text = dm.ReadParameterFileResult;


        RunEyeTracking.SetInputImage(AutoStereo.webCamTexture);

        imgCameraPreview.texture = AutoStereo.webCamTexture;

        textDeviceInfo.text = "DeviceName = " + SystemInfo.deviceModel + 
                              "\nParameter = " + CaliData.DeviceModel;
        textSize.text = "Screen Size = " + Screen.currentResolution.ToString() +
                        "\nWebCam Size = " + AutoStereo.webCamTexture.width.ToString() + " / " + AutoStereo.webCamTexture.height.ToString();

        AutoStereo.LeftTexture = InputLeftView;
        AutoStereo.RightTexture = InputRightView;
    }

    int count;
    float passTime;
    int FPS;
    // Update is called once per frame
    void Update()
    {
        //fps
        CountFPS();

        textDeviceInfo.text = "DeviceName = " + SystemInfo.deviceModel +
                      "\nParameter = " + CaliData.DeviceModel +
                      "\nCalibration Info :";


        // Skipping frames without a new camera image avoids running inference twice on the same
        // picture; the eye text keeps its last value meanwhile.
        if (AutoStereo.webCamTexture.didUpdateThisFrame)
        {
            RunEyeTracking.RunInference(true);
            if (RunEyeTracking.isLerisFound)
            {
                textEyeInfo.text = "L:" + RunEyeTracking.LeftEye.ToString("0.00") + "\n" +
                                   "R:" + RunEyeTracking.RightEye.ToString("0.00");
                AutoStereo.Calibration(RunEyeTracking.LeftEye, RunEyeTracking.RightEye);
            }
            else
            {
                textEyeInfo.text = "No Face…";
            }
        }

        imgResult.texture = AutoStereo.Result;
    }
    void CountFPS()
    {
        count++;
        passTime += Time.deltaTime;
        if (passTime >= 1.0f)
        {
            FPS = count;
            count = 0;
            passTime = 0;
            // Allocated memory is converted from bytes to megabytes, e.g. 52428800 bytes shows as
            // 50.00MB.
            textFPS.text = "FPS = " + FPS.ToString() + "\n" +
                           "AllocatedMemory = " + (UnityEngine.Profiling.Profiler.GetTotalAllocatedMemoryLong() / 1024.0f / 1024.0f).ToString("0.00") + "MB";
        }
    }
    private void OnDestroy()
    {
        AutoStereo.Dispose();
    }
}
