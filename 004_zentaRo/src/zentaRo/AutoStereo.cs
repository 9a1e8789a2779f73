/*
 * Combines a left and a right image into one screen-sized texture with a compute shader, using
 * parameters from a calibration text and from tracked eye positions. Activate does the setup: it
 * loads two shaders from an asset bundle, parses the calibration text into CaliData, opens a
 * webcam, creates the render textures and binds the fixed shader inputs. Calibration then turns
 * two eye positions into a pitch, an angle and an offset for the shader. Each read of Result
 * copies LeftTexture and RightTexture into the shader's inputs and runs it. All state is static
 * and shared, so Activate must run before Calibration, Result or Dispose.
 */
using System.Collections.Generic;
using UnityEngine;

using System;
using System.Globalization;
using System.IO;
using UnityEngine.Networking;
using Pmts = Calibration.DeviceCalibration;

namespace zentaRo
{
public static class AutoStereo
{

    /// <summary>
    /// Both shaders are filled by LoadShader from the bundle entries "Interwaving" and
    /// "InterwavingOled". Activate keeps one of them according to CaliData.isOled.
    /// </summary>
    public static ComputeShader oriShader;
    public static ComputeShader oledShader;

    /// <summary>
    /// This is the shader Activate selected. Every later SetFloat and Dispatch goes to it, so it
    /// stays null until Activate has run.
    /// </summary>
    private static ComputeShader shaderMixTwo;

    /// <summary>
    /// OpenWebCam stops the previous texture and replaces this reference on each call.
    /// </summary>
    public static WebCamTexture webCamTexture;

    /// <summary>
    /// These are screen-sized ARGB32 targets created in Activate. The shader reads rtLeft and
    /// rtRight and writes rtResult.
    /// </summary>
    private static RenderTexture rtResult;
    private static RenderTexture rtLeft;
    private static RenderTexture rtRight;
    public static RenderTexture RtLeft
    {
        get { return rtLeft; }
    }
    public static RenderTexture RtRight
    {
        get { return rtRight; }
    }
    /// <summary>
    /// Each read of Result blits these into rtLeft and rtRight, resampling them to screen size.
    /// They must be assigned before that read.
    /// </summary>
    public static Texture LeftTexture;
    public static Texture RightTexture;

    public static void LoadShader()
    {
        string path;

        AssetBundle ab = null;
        if (Application.platform == RuntimePlatform.Android)
        {
            // On Android, streaming assets sit inside the package, so they are read through
            // UnityWebRequest. The empty loop blocks the calling thread until the download
            // finishes.
            path = Path.Combine(Application.streamingAssetsPath,"zentaRo","Android", "foriw");
            UnityWebRequest req = UnityWebRequest.Get(path);
            req.SendWebRequest();
            while (!req.isDone) { }

            ab = AssetBundle.LoadFromMemory(req.downloadHandler.data);
        }

        else if ((Application.platform == RuntimePlatform.WindowsEditor) || (Application.platform == RuntimePlatform.WindowsPlayer))
        {
            path = Path.Combine(Application.streamingAssetsPath,"zentaRo", "Windows", "foriw");
            ab = AssetBundle.LoadFromFile(path);
        }
        else
         {   
            Debug.LogError("RuntimePlatform Not Support");
        }

        // If loading fails, the method returns here with isAlreadyActivate still false, so the
        // next Activate call runs the full setup again.
        if(ab == null)
            {
                Debug.LogError("Load AssetBundle Fail !");
                return;
            }
            
        oledShader  = ab.LoadAsset<ComputeShader>("InterwavingOled");
        oriShader = ab.LoadAsset<ComputeShader>("Interwaving");
        // Unload(false) releases the bundle but keeps the two shaders already loaded from it.
        // Because the flag is set here rather than in Activate, calling LoadShader on its own
        // first makes Activate skip setup and only open the camera.
        ab.Unload(false);
        isAlreadyActivate = true;
    }
    /// <summary>
    /// This only stops the camera; the render textures and shaders are kept. webCamTexture is null
    /// until a camera has been opened.
    /// </summary>
    public static void Dispose()
    {
        webCamTexture.Stop();
    }
    /// <summary>
    /// The chosen value is passed to Pmts.getPmt to pick the calibration text. Auto is Activate's
    /// default.
    /// </summary>
    [System.Serializable]
    public enum ParameterList
    {
        Auto,
        Xiaomi_23043RP34G,
        Xiaomi_23043RP34C,
        Xiaomi_23046RP50C,
        Xiaomi_2405CRPFDG,
        Xiaomi_24091RPADC,
        Alldocube_Kuwan_Pad_Pro,
        Mi_7Pro_TypeA
    }
    private static bool isAlreadyActivate = false;

    /// <summary>
    /// The first call does setup in a fixed order: shaders, calibration text, camera, render
    /// textures, then the static shader inputs. Later calls only reopen the camera using the stored
    /// CaliData values, and screenSize and deviceParameter are ignored.
    /// </summary>
    public static void Activate(Vector2Int screenSize,ParameterList deviceParameter = ParameterList.Auto)
    {
        if(isAlreadyActivate)
        {
            // These six models take the second entry of WebCamTexture.devices, which requires at
            // least two cameras. All other models use the configured camera name.
            if(
                (SystemInfo.deviceModel == "Xiaomi 23043RP34G")
                ||  (SystemInfo.deviceModel == "Xiaomi 23043RP34C")
                ||  (SystemInfo.deviceModel == "Xiaomi 23046RP50C")
                ||  (SystemInfo.deviceModel == "Xiaomi 2405CRPFDG")
                ||  (SystemInfo.deviceModel == "Xiaomi 24091RPADC")
                ||  (SystemInfo.deviceModel == "alps tb8781p1_64"))
                {
                    OpenWebCam(CaliData.CamTexWidth, CaliData.CamTexHeight, WebCamTexture.devices[1].name);
                }
                else
                {
                    // CamName can be null here, in which case OpenWebCam falls back to the name
                    // WebCamUtil.FindName returns.
                    OpenWebCam(CaliData.CamTexWidth, CaliData.CamTexHeight, CaliData.CamName);
                }
            return;
        }
        Application.targetFrameRate = 60;
        LoadShader();
        // The calibration text must be parsed before the camera opens, because the camera size and
        // name come from it.
        string allText = Pmts.getPmt(deviceParameter);
        if (!Pmts.find)
        {
        Debug.LogWarning("Mobile Device Not Detected, Using Default Parameter for Running Debbugging");
        }
        CaliData.LoadFile(allText);
        if(
            (SystemInfo.deviceModel == "Xiaomi 23043RP34G")
            ||  (SystemInfo.deviceModel == "Xiaomi 23043RP34C")
            ||  (SystemInfo.deviceModel == "Xiaomi 23046RP50C")
            ||            (SystemInfo.deviceModel == "Xiaomi 2405CRPFDG")
            ||  (SystemInfo.deviceModel == "Xiaomi 24091RPADC")
            ||  (SystemInfo.deviceModel == "alps tb8781p1_64"))
        {
            OpenWebCam(CaliData.CamTexWidth, CaliData.CamTexHeight, WebCamTexture.devices[1].name);
        }
        else
        {
            if(CaliData.CamName != null)
            {
                OpenWebCam(CaliData.CamTexWidth, CaliData.CamTexHeight, CaliData.CamName);
            }
            else
            {
                OpenWebCam(CaliData.CamTexWidth, CaliData.CamTexHeight);
            }
        }


        // Any value other than 1 selects the original shader.
        if(CaliData.isOled == 1)
        {
            shaderMixTwo = oledShader;
        }
        else
        {
            shaderMixTwo = oriShader;
        }

        rtLeft = new RenderTexture(screenSize.x,screenSize.y,1,RenderTextureFormat.ARGB32);
        rtRight = new RenderTexture(screenSize.x, screenSize.y, 1, RenderTextureFormat.ARGB32);
        rtResult = new RenderTexture(screenSize.x, screenSize.y, 1, RenderTextureFormat.ARGB32);
        // enableRandomWrite has to be set before Create so that the compute shader can write into
        // rtResult.
        rtResult.enableRandomWrite = true;
        rtResult.Create();

        // These bindings target kernel 0, the only kernel Result dispatches. tan_theta, pitch and
        // start_x are set later by Calibration.
        shaderMixTwo.SetInt("Screen_Width", screenSize.x);
        shaderMixTwo.SetInt("Screen_Height", screenSize.y);
        shaderMixTwo.SetTexture(0, "Result", rtResult);
        shaderMixTwo.SetTexture(0, "LeftTex", rtLeft);
        shaderMixTwo.SetTexture(0, "RightTex", rtRight);
        CaliData.pgdToShader(shaderMixTwo);
        // The twelve wana values are sent even when no WanaPara line was read. useWana below tells
        // the shader whether to apply them.
        CaliData.wanaToShader(shaderMixTwo);


        if(CaliData.haveWana == true)
        {
            shaderMixTwo.SetBool("useWana", true);
            Debug.Log("Set 3D Enhanced True");
        }
        else
        {
            shaderMixTwo.SetBool("useWana", false);
        }


    }
    /// <summary>
    /// Reads three 32-bit floats from bytes 0 to 11 and a 64-bit integer from bytes 12 to 19, so
    /// the file needs at least 20 bytes. Byte order is reversed before BitConverter, so on a
    /// little-endian host each value is read as big-endian. For example, 1.5, 2, 3 and 42 give
    /// "1.500000,2.000000,3.000000,42".
    /// </summary>
    public static string ReadUnityParamStrFromDocument(string filePath)
    {
        byte[] paramByte = File.ReadAllBytes(filePath);

        string fomatString = "F6";

        float[] floatArray = new float[3];
        byte[] byteTemp;


        byteTemp = new byte[4];
        byte[] byteTemp64;
        byteTemp64 = new byte[8];

        int offsetIndex = 0;

        for(int i = 0; i < floatArray.Length; i++)
        {
        offsetIndex = 4 * i;    
        byteTemp[0] = paramByte[0 + offsetIndex + 3];
        byteTemp[1] = paramByte[0 + offsetIndex + 2];
        byteTemp[2] = paramByte[0 + offsetIndex + 1];
        byteTemp[3] = paramByte[0 + offsetIndex + 0];

        floatArray[i] = BitConverter.ToSingle(byteTemp, 0);
        }

        // After the loop offsetIndex is 8, so adding 4 gives 12, the first byte after the three
        // floats.
        offsetIndex = offsetIndex + 4;

        byteTemp64[0] = paramByte[0 + offsetIndex + 7];
        byteTemp64[1] = paramByte[0 + offsetIndex + 6];
        byteTemp64[2] = paramByte[0 + offsetIndex + 5];
        byteTemp64[3] = paramByte[0 + offsetIndex + 4];
        byteTemp64[4] = paramByte[0 + offsetIndex + 3];
        byteTemp64[5] = paramByte[0 + offsetIndex + 2];
        byteTemp64[6] = paramByte[0 + offsetIndex + 1];
        byteTemp64[7] = paramByte[0 + offsetIndex + 0];


        float d1, d2, d3;

        d1 = floatArray[0];
        d2 = floatArray[1];
        d3 = floatArray[2];
        
        long stamp = BitConverter.ToInt64(byteTemp64, 0);

        string s1, s2, s3;

        s1 = d1.ToString(fomatString, CultureInfo.InvariantCulture);
        s2 = d2.ToString(fomatString, CultureInfo.InvariantCulture);
        s3 = d3.ToString(fomatString, CultureInfo.InvariantCulture);

        return s1 + "," + s2 + "," + s3 + "," + stamp.ToString();

    }

    /// <summary>
    /// Returns the distReal from the last Calibration call, or zero before the first call.
    /// </summary>
    public static float FaceDistance
    {
        get { return distReal; }
    }

    public static void Calibration(Vector2 LeftEye, Vector2 RightEye)
    {
        eyePos = (LeftEye + RightEye) * 0.5f;

        // distRaw is the inverse of the eye spacing, so it grows as the eyes move closer together
        // in the image; equal positions give infinity. d1 and d2 then map it linearly to distReal.
        distRaw = 1f / Vector2.Distance(LeftEye, RightEye);

        distReal = CaliData.d1 * distRaw + CaliData.d2;

        // offsetDelta is a linear term in the eye midpoint minus a quadratic in distReal. It is
        // added to the segment offset below.
        offsetAB = eyePos.x * CaliData.a + eyePos.y * CaliData.b;
        offsetW = CaliData.w1 * distReal * distReal + CaliData.w2 * distReal + CaliData.w3;
        offsetDelta = offsetAB - offsetW;

        // This keeps the last i, up to Count-2, whose breakpoint is not above distReal, and keeps
        // 0 if none qualifies. With breakpoints {30,40,50}: a distReal of 45 gives 1, 60 gives 1
        // (the last segment extends beyond its end), and 20 gives 0.
        internalIdx = 0;
        for(int i = 0; i < CaliData.distRealList.Count - 1; i++)
        {
            if((distReal - CaliData.distRealList[i]) >= 0)
            {
                internalIdx = i;
            }
        }

        // Each line list holds (slope, intercept) per segment, so every list needs an entry at
        // internalIdx; lineVP can be shorter if lines were dropped. DeltaHVO adds a manual shift
        // to each value.
        h = CaliData.lineHP[internalIdx].x * distReal + CaliData.lineHP[internalIdx].y + DeltaHVO.x;
        v = CaliData.lineVP[internalIdx].x * distReal + CaliData.lineVP[internalIdx].y + DeltaHVO.y;
        o = CaliData.lineOff[internalIdx].x * distReal + CaliData.lineOff[internalIdx].y + DeltaHVO.z;


        // Set_Hpitch first computes the angle with the old v_pitch, then Set_Vpitch recomputes it
        // from both new values. Example: h of 0.2 and v of 0.6 give tan_theta of about 0.3333 and
        // yoko_pitch of 0.2.
        Set_Hpitch(h);
        Set_Vpitch(v);
        SetOffset(o + offsetDelta);
        shaderMixTwo.SetFloat("tan_theta", tan_theta);
        shaderMixTwo.SetFloat("pitch", yoko_pitch);
        shaderMixTwo.SetFloat("start_x", Offset);

    }

    /// <summary>
    /// Every read repeats both blits and the dispatch, so the work is done again on each access.
    /// Group counts use integer division; for example, 1920x1080 gives 240 by 135 groups.
    /// </summary>
    public static RenderTexture Result
    {

        get { 
            Graphics.Blit(LeftTexture, rtLeft);
            Graphics.Blit(RightTexture, rtRight);
            shaderMixTwo.Dispatch(0, rtResult.width / 8, rtResult.height / 8, 1);
            return rtResult; 
        }
    }

    /// <summary>
    /// Returns the DeviceModel value from the calibration text, or null if no such line was read.
    /// </summary>
    public static String ParameterName{
        get{
            return CaliData.DeviceModel;
        }
    }

    /// <summary>
    /// Activate always passes CaliData's width and height, so these defaults are not used by the
    /// calls here. The size and the 120 rate are requests to the camera.
    /// </summary>
    private static void OpenWebCam(int w = 640,int h = 480,string name = null)
    {
        
        if(webCamTexture != null && webCamTexture.isPlaying)
        {
            webCamTexture.Stop();
        }
        WebCamDevice[] devices = WebCamTexture.devices;
        // An empty device list is only logged; the texture is still constructed and Play still
        // runs.
        if(devices.Length == 0)
        {
            Debug.LogError("No Camera Detected");
        }


        // This fallback name is computed on every call, even when the requested name is found.
        string devicename = WebCamUtil.FindName(new WebCamUtil.PreferSpec { isFrontFacing = true, kind = WebCamKind.WideAngle});

        if(name != null)
        {
            bool findTarget = false;
            // If several devices share the name, each match builds a new texture and only the last
            // one is kept.
            for(int i = 0; i < WebCamTexture.devices.Length; i ++)
            {
                if(WebCamTexture.devices[i].name == name)
                {
                    webCamTexture = new WebCamTexture(name, w, h, 120);
                    findTarget = true;
                }
            }
            if(!findTarget)
            {
                    Debug.Log("Cannot Find : " + name);
                    webCamTexture = new WebCamTexture(devicename, w, h, 120);
            }
        }
        else
        {
            webCamTexture = new WebCamTexture(devicename, w, h, 120);
        }



        webCamTexture.Play();
    }

    /// <summary>
    /// Calibration adds this to h, v and the offset, so a change takes effect on its next call.
    /// </summary>
    public static Vector3 DeltaHVO = Vector3.zero;
    /// <summary>
    /// The returned Offset already includes offsetDelta.
    /// </summary>
    public static Vector3 getHVO{
        get
        {
        return new Vector3(h_pitch, v_pitch, Offset);
        }
    }
    private static int internalIdx = 0;
    private static float offsetAB = 0, offsetW = 0, offsetDelta = 0;
    private static Vector2 eyePos;

    private static float distRaw = 0, distReal = 0;

    private static float h = 0, v = 0 , o = 0;
    /// <summary>
    /// Theta is kept in degrees. tan_theta, yoko_pitch and Offset are the values Calibration sends
    /// to the shader.
    /// </summary>
    private static float Theta = 0.1f, pitch = 0.5f, h_pitch = 0f, v_pitch = 0f, tan_theta = 0f, yoko_pitch= 0f; 
    private static float Offset = 0f;


    /// <summary>
    /// Converting to degrees and back means tan_theta ends up equal to h_pitch divided by v_pitch.
    /// </summary>
    private static void Set_Vpitch(float newVpitch)
    {
        v_pitch = newVpitch;
        pitch = Mathf.Sqrt(v_pitch * v_pitch + h_pitch * h_pitch);
        Theta = Mathf.Atan(h_pitch / v_pitch) * Mathf.Rad2Deg;
        tan_theta = Mathf.Tan(Theta * Mathf.Deg2Rad);
    }
    private static void Set_Hpitch(float newHpitch)
    {
        h_pitch = newHpitch;
        yoko_pitch = Mathf.Abs(h_pitch);
        pitch = Mathf.Sqrt(v_pitch * v_pitch + h_pitch * h_pitch);
        Theta = Mathf.Atan(h_pitch / v_pitch) * Mathf.Rad2Deg;   
        tan_theta = Mathf.Tan(Theta * Mathf.Deg2Rad);   
    }


    private static void SetOffset(float NewOffset)
    {
        Offset = NewOffset;
    }



}

/// <summary>
/// Holds the values LoadFile parses from the calibration text and pushes the colour and wana sets
/// to a compute shader. AutoStereo reads the remaining fields directly.
/// </summary>
public static class CaliData
{
    public class DataHVO
    {

        public float hPitchMain, vPitchMain, offsetMain;
        public Vector2 eyePos;

        public float distReal, distRaw;

        public float deltaOffset;

    }
    public static List<DataHVO> hvoList = new List<DataHVO>();
    /// <summary>
    /// Distance breakpoints come from lines keyed hvoList, in file order. Calibration uses all
    /// entries except the last as segment starts.
    /// </summary>
    public static List<int> distRealList = new List<int>();
    /// <summary>
    /// Each of these lists is indexed in parallel with distRealList; x is the slope and y the
    /// intercept over distReal.
    /// </summary>
    public static List<Vector2> lineHP = new List<Vector2>();
    public static List<Vector2> lineVP = new List<Vector2>();
    public static List<Vector2> lineOff = new List<Vector2>();
    /// <summary>
    /// d1 and d2 map inverse eye spacing to distance, a and b weight the eye midpoint, and w1 to w3
    /// form the quadratic in distance.
    /// </summary>
    public static float d1, d2, a, b, w1, w2, w3;
    public static int isOled = 0;
    /// <summary>
    /// These defaults apply when no WebCamTexSize line is read.
    /// </summary>
    public static int CamTexWidth = 960;
    public static int CamTexHeight = 720;
    public static bool haveWana = false;
    /// <summary>
    /// Names are paired by index with wanaValues; both hold twelve entries, and WanaPara fills the
    /// values in this order.
    /// </summary>
    private static string[] wanaNames= {"blk_lv",  "white_lv",  "gamma_comp",  "r_comp_p",  "g_comp_p",  "b_comp_p",  "r_comp_n",  "g_comp_n",  "b_comp_n",  "nokoCoef",  "nokoBias",  "nokoPow"};
    private static float[] wanaValues = new float[12];
    /// <summary>
    /// The twelve values are sent as Rx1, Ry1, Gx1, Gy1, Bx1, By1, followed by the same six for set
    /// 2.
    /// </summary>
    public static float[] pgdArray = {0,0.333f,0,0,0,-0.3333f,0,0.3333f,0,0,0,-0.3333f};
    public static float[] gainArray = {1f,1f,1f};

    private static string camName;
    public static string CamName
    {

        // In the Windows editor the parsed camName is ignored and the first device is returned,
        // which requires at least one camera.
        get {
            if(Application.platform == RuntimePlatform.WindowsEditor)
                return WebCamTexture.devices[0].name;
            else
                    return camName;
            
        }

    }

    public static string DeviceModel;

    /// <summary>
    /// The five lists are cleared. Scalars, arrays, haveWana and camName keep earlier values when a
    /// key is missing. Unknown keys are skipped. Bad numbers throw, except on lineVP lines, where
    /// they are logged and the entry is dropped, so lineVP can end up shorter than the other lists.
    /// float.Parse uses the invariant culture, so the decimal separator is always a dot.
    /// </summary>
    public static void LoadFile(string stringAllFile)
    {

        hvoList.Clear();
        distRealList.Clear();
        lineHP.Clear();
        lineVP.Clear();
        lineOff.Clear();

        // The text is split on \n only, so on CRLF text a carriage return stays at the end of the
        // last field. The numeric parses accept it as trailing white space, but DeviceModel and
        // camName keep it.
        string[] allline = stringAllFile.Split("\n");
        foreach(string line in allline)
        {

            if(line == null)//file the the end
            {
                break;
            }

            // Field 0 is the key. Too few fields throw IndexOutOfRangeException, except on lineVP
            // lines, where the catch drops the line.
            string[] lineSplititer = line.Split(',');
            switch(lineSplititer[0])
            {
                case "hvoList":
                    Debug.Log("HVO LIST");
                    // An hvoList line carries one integer, which is appended to distRealList as a
                    // breakpoint.
                    int len = int.Parse(lineSplititer[1]);
                    Debug.Log(len);
                    distRealList.Add(int.Parse(lineSplititer[1]));
                    break;
                case "lineHP":
                    Vector2 resultHP = new Vector2(float.Parse(lineSplititer[1], CultureInfo.InvariantCulture), float.Parse(lineSplititer[2], CultureInfo.InvariantCulture));
                    lineHP.Add(resultHP);
                    break;
                case "lineVP":
                try
                {
                    Vector2 resultVP = new Vector2(float.Parse(lineSplititer[1], CultureInfo.InvariantCulture), float.Parse(lineSplititer[2], CultureInfo.InvariantCulture));
                    lineVP.Add(resultVP);
                    }
                    catch
                    {
                        Debug.Log("ERROE");
                        for(int i = 0; i < lineSplititer.Length; i++)
                        {
                            Debug.Log(lineSplititer[i]);
                        }
                        Debug.Log("ERROE");
                    }
                    break;
                case "lineOff":
                    Vector2 resultOff = new Vector2(float.Parse(lineSplititer[1], CultureInfo.InvariantCulture), float.Parse(lineSplititer[2], CultureInfo.InvariantCulture));
                    lineOff.Add(resultOff);
                    break;
                case "pgdArray":
                    // A pgdArray line needs twelve numbers after the key.
                    for(int i = 0; i < pgdArray.Length; i++)
                        pgdArray[i] = float.Parse(lineSplititer[i + 1], CultureInfo.InvariantCulture);
                        break;
                case "a":
                    a = float.Parse(lineSplititer[1], CultureInfo.InvariantCulture);
                    break;
                case "b":
                    b = float.Parse(lineSplititer[1], CultureInfo.InvariantCulture);
                    break;
                case "w1":
                    w1 = float.Parse(lineSplititer[1], CultureInfo.InvariantCulture);
                    break;
                case "w2":
                    w2 = float.Parse(lineSplititer[1], CultureInfo.InvariantCulture);
                    break;
                case "w3":
                    w3 = float.Parse(lineSplititer[1], CultureInfo.InvariantCulture);
                    break;
                case "d1":
                    d1 = float.Parse(lineSplititer[1], CultureInfo.InvariantCulture);
                    break;
                case "d2":
                    d2 = float.Parse(lineSplititer[1], CultureInfo.InvariantCulture);
                    break;
                case "isOled":
                    isOled = int.Parse(lineSplititer[1]);
                    break;
                case "WebCamTexSize":
                    CamTexWidth = int.Parse(lineSplititer[1]);
                    CamTexHeight = int.Parse(lineSplititer[2]);
                    break;
                case "gain":
                    gainArray[0] = float.Parse(lineSplititer[1], CultureInfo.InvariantCulture);
                    gainArray[1] = float.Parse(lineSplititer[2], CultureInfo.InvariantCulture);
                    gainArray[2] = float.Parse(lineSplititer[3], CultureInfo.InvariantCulture);
                    break;
                case "DeviceModel":
                    DeviceModel = lineSplititer[1];
                    Debug.Log(DeviceModel);
                    break;
                case "WanaPara":
                    haveWana = true;
                    // Values are read from fields 2, 4, and so on up to 24, so the line needs 25
                    // fields. The odd fields are skipped and values are matched to wanaNames by
                    // position. For example, WanaPara,x,0.1,y,0.9,... puts 0.1 in blk_lv and 0.9
                    // in white_lv.
                    for(int i = 1; i < 13; i ++)
                    {
                        wanaValues[i-1] = float.Parse(lineSplititer[i*2], CultureInfo.InvariantCulture);
                    }
                    break;
                case "camName":
                    camName = lineSplititer[1];
                    // This logs the CamName property, which in the Windows editor shows the first
                    // device rather than the parsed name.
                    Debug.Log("Using Camera = " + CamName);
                    break;
            }

        }
        Debug.Log("Read File Over");


    }

    /// <summary>
    /// Activate calls this once, so a later LoadFile does not reach the shader until this is called
    /// again.
    /// </summary>
    public static void pgdToShader(ComputeShader shader)
    {
        shader.SetFloat("Rx1", pgdArray[0]);
        shader.SetFloat("Ry1", pgdArray[1]);
        shader.SetFloat("Gx1", pgdArray[2]); 
        shader.SetFloat("Gy1",pgdArray[3]);
        shader.SetFloat("Bx1",pgdArray[4]);
        shader.SetFloat("By1",pgdArray[5]);

        shader.SetFloat("Rx2",pgdArray[6]);     
        shader.SetFloat("Ry2",pgdArray[7]);
        shader.SetFloat("Gx2",pgdArray[8]);
        shader.SetFloat("Gy2",pgdArray[9]);
        shader.SetFloat("Bx2",pgdArray[10]);
        shader.SetFloat("By2",pgdArray[11]);

        shader.SetFloat("gainR", gainArray[0]);
        shader.SetFloat("gainG", gainArray[1]);
        shader.SetFloat("gainB", gainArray[2]);
    }

    /// <summary>
    /// Each name in wanaNames is set to the value at the same index.
    /// </summary>
    public static void wanaToShader(ComputeShader shader)
    {
        for( int i = 0; i < wanaNames.Length;i++)
        {
            shader.SetFloat(wanaNames[i], wanaValues[i]);
        }
    }
}
}
