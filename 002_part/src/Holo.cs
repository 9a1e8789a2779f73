/*
 * Renders a scene with two cameras into screen-sized render textures and hands them to AutoStereo
 * as the left and right views. The camera rig moves to follow the viewer's eyes. Start activates
 * AutoStereo, loads calibration, links the webcam to RunEyeTracking and sets the initial camera
 * spacing. Each Update runs tracking on new webcam frames. While eyes are found, it calibrates
 * AutoStereo and repositions the cameras before showing AutoStereo.Result.
 */
using UnityEngine;
using UnityEngine.UI;
using zentaRo;

public class Holo : MonoBehaviour
{
    public Camera camL,camR;
    public RawImage imgResult;
    RenderTexture rtLeftCam, rtRightCam;

    public GameObject StereoCamera;

    // Start is called before the first frame update
    void Start()
    {
        Vector2Int screenDim = new Vector2Int(Screen.width, Screen.height);
        imgResult.rectTransform.sizeDelta = screenDim;

        AutoStereo.Activate(screenDim);
        DeltaManager dm = new DeltaManager();
        dm.ReadSsvDocument();

       
        RunEyeTracking.SetInputImage(AutoStereo.webCamTexture);

        rtLeftCam = new RenderTexture(screenDim.x,screenDim.y,1,RenderTextureFormat.ARGB64);
        rtRightCam = new RenderTexture(screenDim.x, screenDim.y, 1, RenderTextureFormat.ARGB64);
        camL.targetTexture = rtLeftCam;
        camR.targetTexture = rtRightCam;

        AutoStereo.LeftTexture = rtLeftCam;
        AutoStereo.RightTexture = rtRightCam;
        // Set through the properties so the camera offsets and lens shift are applied immediately.
        Disparity = 0.25f;
        ZeroPlane = 0f;
    }

    float disparity, zeroPlane;
    // Update is called once per frame
    void Update()
    {
        if (AutoStereo.webCamTexture.didUpdateThisFrame)
        {
            RunEyeTracking.RunInference(true);
        }

        // This check runs every frame, so between webcam frames calibration and camera moves
        // repeat with the last tracked positions.
        if (RunEyeTracking.isLerisFound)
        {
            AutoStereo.Calibration(RunEyeTracking.LeftEye, RunEyeTracking.RightEye);
            MoveCamera();
        }
       


        imgResult.texture = AutoStereo.Result;
    }

   void MoveCamera()
    {
        float div = 0.54f;
        float divMul = 12;
        // The midpoint of the two eyes drives both lens shift and rig position; both cameras share
        // the vertical shift and differ only in their horizontal offset constant.
        float leftX = (RunEyeTracking.LeftEye.x + RunEyeTracking.RightEye.x) * 0.5f;
        float lenXR = -1.085f + leftX * 1.935f;
        float lenXL = -1.004f +  leftX * 1.935f;


        float div2 = 0.37f;
        float divMulY = 8;
        float leftY = (RunEyeTracking.LeftEye.y + RunEyeTracking.RightEye.y) * 0.5f;
        float lenY = 0.71f + -1.9300001f * leftY;

        camL.lensShift = new Vector2(lenXL, lenY);
        camR.lensShift = new Vector2(lenXR, lenY);




        // The rig moves opposite to the horizontal eye midpoint and with the vertical one, at a
        // fixed depth.
        StereoCamera.transform.localPosition = new Vector3(-divMul * (leftX - div),
                                                  divMulY * (leftY - div2 ), -8.91f);

    }


    public float Disparity
    {
        get { return disparity; }
        set
        {
            // Negative spacing is clamped to zero; the cameras then sit symmetrically at
            // -disparity and +disparity on x.
            if (value <= 0)
            {
                value = 0;
            }
            disparity = value;
            camL.transform.localPosition = new Vector3(-disparity, 0, 0);
            camR.transform.localPosition = new Vector3(disparity, 0, 0);
        }
    }
    public float ZeroPlane
    {
        get { return zeroPlane; }
        set
        {
            zeroPlane = value;
            // Only the right camera's lens shift is set, with y reset to zero; MoveCamera
            // overwrites it whenever eyes are found.
            camR.lensShift = new Vector2(value, 0);
        }
    }



    private void OnDestroy()
    {
        AutoStereo.Dispose();
    }
}
