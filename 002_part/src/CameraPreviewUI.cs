/*
 * Debug view for the eye tracker that runs inference every frame on either a fixed test texture or
 * the front webcam. It shows the input image and places two markers and text at the detected eye
 * positions. Start reads the preview size and hands the chosen source to RunEyeTracking once, and
 * every later inference call in Update depends on that. The webcam is stopped when the component
 * is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using zentaRo;

public class CameraPreviewUI : MonoBehaviour
{
    public RawImage imgShow;
    /// <summary>
    /// Preview rect size captured in Start, used by ToLocalPos to scale normalized eye coordinates.
    /// </summary>
    float w, h;
    public Text textFPS,textEyePos,textInputSize;
    public GameObject markLeft, markRight;

    public bool useImageTest = false;
    public Texture2D texTest;

    WebCamTexture webCamTexture;
    // Start is called before the first frame update
    void Start()
    {
        w = imgShow.rectTransform.sizeDelta.x;
        h = imgShow.rectTransform.sizeDelta.y;

        if (useImageTest)
        {
            RunEyeTracking.SetInputImage(texTest);
        }
        else
        {
            OpenWebCam();
            RunEyeTracking.SetInputImage(webCamTexture);
        }
    }

    // Update is called once per frame
    void Update()
    {   
        CountFPS();
        RunEyeTracking.RunInference(true);
        imgShow.texture = RunEyeTracking.InputTex;
        markLeft.SetActive(RunEyeTracking.isLerisFound);
        markRight.SetActive(RunEyeTracking.isLerisFound);
        if (RunEyeTracking.isLerisFound)
        {
            textEyePos.text = "L = " + RunEyeTracking.LeftEye.ToString("0.000") + "\n" +
                          "R = " + RunEyeTracking.RightEye.ToString("0.000");
        }
        else
        {
            textEyePos.text = "Face Not Found";
        }
        // Markers are repositioned even when no face is found, but the SetActive calls above keep
        // them hidden in that case.
        markLeft.transform.localPosition = ToLocalPos(RunEyeTracking.LeftEye);
        markRight.transform.localPosition = ToLocalPos(RunEyeTracking.RightEye);
        textInputSize.text = "Input Size = " + RunEyeTracking.InputTex.width.ToString() + " / "+ RunEyeTracking.InputTex.height.ToString();
    }
    void OpenWebCam(int w = 640, int h = 480)
    {
        if (WebCamTexture.devices.Length == 0)
        {
            Debug.LogError("No Camera Detected");
        }
        // Prefers a front-facing wide-angle camera.
        string camName = zentaRo.WebCamUtil.FindName(new zentaRo.WebCamUtil.PreferSpec()
        {
            isFrontFacing = true,
            kind = WebCamKind.WideAngle,
        });
        //Xiaomi   
        if (SystemInfo.deviceModel == "Xiaomi 23043RP34G" ||
            SystemInfo.deviceModel == "Xiaomi 23043RP34C")
        {
            // On these two device models the second entry of the device list replaces the
            // preferred camera.
            camName = WebCamTexture.devices[1].name;
        }
        // The requested size and 30 fps are hints, so the camera may deliver a different
        // resolution.
        webCamTexture = new WebCamTexture(camName, w, h, 30);
        webCamTexture.Play();
    }
    int countfps = 0;
    float passTime = 0;
    void CountFPS()
    {
        countfps++;
        passTime += Time.deltaTime;
        // Frames are counted until at least one second has passed, so the shown value is the frame
        // count of the last interval of about one second.
        if (passTime >= 1)
        {
            textFPS.text = "FPS = " + countfps.ToString();
            countfps = 0;
            passTime = 0;
        }
    }
    Vector2 ToLocalPos(Vector2 eyePos)
    {
        Vector2 localPos = Vector2.zero;
        // Maps normalized 0..1 coordinates to offsets from the preview centre; with width 800, x
        // 0.75 gives (0.75 - 0.5) * 800 = 200.
        localPos.x = (eyePos.x - 0.5f) * w;
        localPos.y = (eyePos.y - 0.5f) * h;
        return localPos;
    }
    private void OnDestroy()
    {
        if (webCamTexture != null) webCamTexture.Stop();
    }
}
