/*
 * Tracks the two eye positions in a texture and exposes them as normalized coordinates for the
 * original image. SetInputImage must be called first, since it creates a square padded texture and
 * binds the padding shader chosen by rotation. Each RunInference call refreshes the padded
 * texture. With eyes already tracked, it follows them using two small models on crops around each
 * eye; otherwise it runs face detection, face mesh and iris detection on the whole image. Results
 * are rescaled by ToOriXY, and a failed tracking step makes the next call fall back to full
 * detection.
 */
using UnityEngine;
using TensorFlowLite;
using System;
using System.Linq;

public static class RunEyeTracking
{
    /// <summary>
    /// The static constructor loads these from the zentaRo/LeRisModel folder under streaming
    /// assets.
    /// </summary>
    static string faceModelFile = "face_detection_back.tflite";
    static string faceMeshModelFile = "face_landmark.tflite";
    static string irisModelFile = "iris_landmark.tflite";

    static FaceDetect m_faceDetect;
    static FaceMesh m_faceMesh;
    static IrisDetect m_irisLeftDetect;
    static IrisDetect m_irisRightDetect;

    static FaceDetect.Result m_faceDetectionResult = null;
    static IrisDetect.Result m_irisLeftResult;
    static IrisDetect.Result m_irisRightResult;

    /// <summary>
    /// Face-mesh landmark index pairs passed to the iris detectors to locate each eye region.
    /// </summary>
    static int[] indxLeftEye = { 33, 133 };
    static int[] indxRightEye = { 362, 263 };
    public static RenderTexture paddedTexture;
    static bool isFaceFound = false;
    /// <summary>
    /// Eye positions in padded-texture coordinates; oriLeftEye and oriRightEye hold the same points
    /// rescaled to the input image.
    /// </summary>
    static Vector2 leftEye = Vector2.zero;
    static Vector2 rightEye = Vector2.zero;

    static Vector2 oriLeftEye = Vector2.zero;

    static Vector2 oriRightEye = Vector2.zero;


    /// <summary>
    /// Indexed by the rotation angle argument of SetInputImage, so only 0, 1 and 2 are valid.
    /// </summary>
    static ComputeShader[] padShaders = new ComputeShader[]
    {
        Resources.Load<ComputeShader>("Pad0"),
        Resources.Load<ComputeShader>("Pad1"),
        Resources.Load<ComputeShader>("Pad2")
    };

    static ComputeShader shaderPad;

    public static Texture InputTex;

    static int RotateAngle = 0;
    /// <summary>
    /// (width - height) / width of the input, e.g. 160 / 640 = 0.25 for a 640x480 image; ToOriXY
    /// uses it to undo the padding.
    /// </summary>
    static float padRatio = 0;
    //---------------------------------------------
    // LeRIS base Funcs
    //---------------------------------------------
    static ComputeShader shaderCrop;
    static Interpreter anchorModel, regModel;
    static int plx, ply, prx, pry; 
    static string anchorModelName = "anchor.tflite";
    static string regModelName = "reg.tflite";
    static float eyeDist;
    static int halfPixelW, halfPixelH, cropW, cropH;
    static Vector2Int leftCropP0, rightCropP0;
    /// <summary>
    /// The anchor model outputs a 4x4 grid of scores, and the regression output holds two offsets
    /// per grid cell.
    /// </summary>
    static Vector2Int anchorShape = new Vector2Int(4,4);
    /// <summary>
    /// Crop size around each eye, as fractions of the distance between the eyes.
    /// </summary>
    static float regionWidth = 0.45f;
    static float regionHeight = 0.35f;
    static int modelInputWidth = 32;
    static int modelInputHeight = 32;
    static ComputeBuffer bufferInput;
    static float[,,] inputLeftArray, inputRightArray;
    static float[,,] outputAnchor, outputReg;
    static RenderTexture rtLeft, rtRight;
    static Vector2 leftCropPosPixel, rightCropPosPixel;

    static float lx, ly, rx, ry;
    static float strideH, strideW;
    static float[,,] foofilter;
    /// <summary>
    /// Runs on first use of any static member, so the first call pays for loading every model and
    /// creating the buffers and textures.
    /// </summary>
    static RunEyeTracking()
    {
        m_faceDetect = new FaceDetect(System.IO.Path.Combine(Application.streamingAssetsPath, "zentaRo/LeRisModel", faceModelFile));
        m_faceMesh = new FaceMesh(System.IO.Path.Combine(Application.streamingAssetsPath, "zentaRo/LeRisModel", faceMeshModelFile));
        string irisModelPath = System.IO.Path.Combine(Application.streamingAssetsPath, "zentaRo/LeRisModel", irisModelFile);
        m_irisLeftDetect = new IrisDetect(irisModelPath);
        m_irisRightDetect = new IrisDetect(irisModelPath);

        LerisInitalFuncs();
    }
    public static bool IsFaceFound { get { return isFaceFound; } }
    /// <summary>
    /// Both properties report the same flag.
    /// </summary>
    public static bool isLerisFound { get { return isFaceFound; } }
    public static Vector2 LeftEye { get { return oriLeftEye; } }
    public static Vector2 RightEye { get { return oriRightEye; } }
    public static void RunInference(bool UseLeris = true)
    {
        // The padded copy is refreshed on every call, before either path reads it.
        shaderPad.Dispatch(0, paddedTexture.width / 8, paddedTexture.height / 8, 1);
        // With a previous detection only crop-based tracking runs on this call, and full detection
        // is skipped even if tracking fails.
        if (UseLeris && IsFaceFound)
        {
            LerisTracking();
            ToOriXY();
            return;
        }
        isFaceFound = false;

        m_faceDetect.Invoke(paddedTexture);

       
        // Only the first detection passing the thresholds is used, so a single face is tracked.
        m_faceDetectionResult = m_faceDetect.GetResults(0.7f, 0.3f).FirstOrDefault();
        if (m_faceDetectionResult == null)
        {
            return;
        }

        m_faceMesh.Invoke(paddedTexture, m_faceDetectionResult);
        FaceMesh.Result res = m_faceMesh.GetResult();
        // A low mesh score clears the detection and leaves isFaceFound false, so the public eye
        // positions keep their previous values.
        if (res.score < 0.5f)
        {
            m_faceDetectionResult = null;
            return;
        }

        // The last argument differs per eye (1 and -1), matching the sign passed when each result
        // is read.
        m_irisLeftDetect.Invoke(paddedTexture, indxLeftEye, m_faceDetectionResult, res, 1);
        m_irisRightDetect.Invoke(paddedTexture, indxRightEye, m_faceDetectionResult, res, -1);

        m_irisLeftResult = m_irisLeftDetect.GetResult(sign: +1);
        m_irisRightResult = m_irisRightDetect.GetResult(sign: -1);


        // The first iris landmark of each eye becomes its tracked position.
        leftEye = m_irisLeftResult.irislandmark[0];
        rightEye = m_irisRightResult.irislandmark[0];
        isFaceFound = true;

        ToOriXY();
    }

    public static void SetInputImage(Texture inputImage,int rotateAngle = 0)
    {
        // The same texture object is read on every RunInference call, so a live webcam texture
        // needs to be set only once.
        InputTex = inputImage;
        RotateAngle = rotateAngle;

        int oriW = inputImage.width;


        int diff = inputImage.width - inputImage.height;
        padRatio = (float)diff / oriW;
        // Any earlier padded texture is destroyed before it is replaced.
        if(paddedTexture != null)
        {
            UnityEngine.Object.Destroy(paddedTexture);
        }


        // The padded texture is square with the input width as its side; for a 640x480 input it is
        // 640x640 and the shader receives 160 as paddedPixel.
        paddedTexture = new RenderTexture(oriW, oriW, 0, RenderTextureFormat.ARGB32);
        paddedTexture.enableRandomWrite = true;
        paddedTexture.Create();

        shaderPad = padShaders[rotateAngle];
        shaderPad.SetTexture(0, "inputImg", inputImage);
        shaderPad.SetTexture(0, "Result", paddedTexture);
        shaderPad.SetInt("H", paddedTexture.height);
        shaderPad.SetInt("paddedPixel", diff);
    }

    static void ToOriXY()
    {
        // With angle 0 only y is rescaled, e.g. padRatio 0.25 turns y 0.3 into 0.3 / 0.75 = 0.4;
        // other angles rescale x instead.
        if(RotateAngle == 0)
        {
            oriLeftEye.x = leftEye.x;
            oriRightEye.x = rightEye.x;

            oriLeftEye.y = leftEye.y / (1 - padRatio);
            oriRightEye.y = rightEye.y / (1 - padRatio);
        }
        else
        {
            oriLeftEye.y = leftEye.y;
            oriRightEye.y = rightEye.y;

            oriLeftEye.x = leftEye.x / (1 - padRatio);
            oriRightEye.x = rightEye.x / (1 - padRatio);
        }
    }

    static void LerisTracking()
    {
        // Cleared first so every early return below reports the eyes as lost and the next
        // RunInference call falls back to full detection.
        isFaceFound = false;
        lx = leftEye.x;
        ly = leftEye.y;
        rx = rightEye.x;
        ry = rightEye.y;

        plx = (int)(lx *  paddedTexture.width);
        ply = (int)(ly *  paddedTexture.height);
        prx = (int)(rx * paddedTexture.width);
        pry = (int)(ry * paddedTexture.height);

        // Pixel distance between the eyes sets the crop size: eyes at x 256 and 384 on one row
        // give 128, so halfPixelW = round(0.45 * 128 * 0.5) = 29 and halfPixelH = round(0.35 * 64)
        // = 22, a 58x44 crop around each eye.
        eyeDist = Mathf.Sqrt( (plx - prx) * (plx - prx) + 
                             (ply - pry) * (ply - pry));

        halfPixelW = (int)Mathf.Round(regionWidth * eyeDist * 0.5f);
        halfPixelH = (int)Mathf.Round(regionHeight * eyeDist * 0.5f);

        leftCropP0.x = plx - halfPixelW;
        leftCropP0.y = ply - halfPixelH;
        rightCropP0.x = prx - halfPixelW;
        rightCropP0.y = pry - halfPixelH;

        cropW = halfPixelW * 2;
        cropH = halfPixelH * 2;

        // Both crops write into this one buffer, so each GetData must follow its own crop before
        // the next crop overwrites it.
        shaderCrop.SetBuffer(0, "OutputFloatTensor", bufferInput);
        shaderCrop.SetInt("oriWidth", cropW);
        shaderCrop.SetInt("oriHeight", cropH);

        CropAnEye(rtLeft, leftCropP0);
        bufferInput.GetData(inputLeftArray);

        
        CropAnEye(rtRight, rightCropP0);
        bufferInput.GetData(inputRightArray);


        anchorModel.SetInputTensorData(0, inputLeftArray);
        anchorModel.Invoke();
        anchorModel.GetOutputTensorData(0, outputAnchor);

        regModel.SetInputTensorData(0, inputLeftArray);
        // The second input is the constant all-ones tensor from makeFooFilter; it is set only here
        // and not again for the right eye.
        regModel.SetInputTensorData(1, foofilter);
        regModel.Invoke();
        regModel.GetOutputTensorData(0, outputReg);

        leftCropPosPixel = analyseResult(outputAnchor, outputReg);
        // A negative x marks a crop where no anchor scored high enough, and tracking stops there.
        if (leftCropPosPixel.x < 0)
        {
            return;
        }

        anchorModel.SetInputTensorData(0, inputRightArray);
        anchorModel.Invoke();
        anchorModel.GetOutputTensorData(0, outputAnchor);

        regModel.SetInputTensorData(0, inputRightArray);
        regModel.Invoke();
        regModel.GetOutputTensorData(0, outputReg);

        rightCropPosPixel = analyseResult(outputAnchor, outputReg);
        if (rightCropPosPixel.x < 0)
        {
            return;
        }

        lx = (leftCropP0.x + leftCropPosPixel.x) / paddedTexture.width;
        ly = (leftCropP0.y + leftCropPosPixel.y) / paddedTexture.height;

        rx = (rightCropP0.x + rightCropPosPixel.x) / paddedTexture.width;
        ry = (rightCropP0.y + rightCropPosPixel.y) / paddedTexture.height;



        leftEye = new Vector2(lx, ly);
        rightEye = new Vector2(rx, ry);
        isFaceFound = true;
    }


    static Vector2Int analyseResult(float[,,] anchorResult, float[,,] regResult)
    {
        // Returned when the best anchor score is below 0.75.
        Vector2Int noFace = new Vector2Int(-1, -1);
        float maxValue = -1;
        int maxW = -1, maxH = -1;

        for (int h = 0; h < anchorShape.y; h++)
        {
            for (int w = 0; w < anchorShape.x; w++)
            {
                if (anchorResult[h, w, 0] > maxValue)
                {
                    maxValue = anchorResult[h, w, 0];
                    // maxW holds the row index and maxH the column index, and they are used that
                    // way below.
                    maxW = h;
                    maxH = w;
                }
            }
        }

        if (maxValue < 0.75f)
        {
            return noFace;
        }

        float yc, xc;
        // Anchor centres sit at multiples of the stride, 0.2, 0.4, 0.6 and 0.8 for a 4x4 grid. The
        // regression output shifts the centre by a fraction of the stride, e.g. column 1 with
        // offset 0.1 gives x = 0.4 + 0.02 = 0.42.
        xc = strideW * (maxH + 1);
        yc = strideH * (maxW + 1);

        float x, y;
        x = xc + regResult[maxW, maxH, 0] * strideW;
        y = yc + regResult[maxW, maxH, 1] * strideH;

       

        int nx, ny;

        nx = (int)Mathf.Round(x * cropW);
        // Converts to crop pixels with y flipped; with cropW 58 an x of 0.42 becomes round(24.36)
        // = 24.
        ny = (int)Mathf.Round((1 - y) * cropH);

        Vector2Int res = new Vector2Int(nx, ny);
        return res;
    }
    static void LerisInitalFuncs()
    {
        InitialCropShader();

        // One 4-byte float per channel of a 32x32 three-channel model input.
        bufferInput = new ComputeBuffer(modelInputWidth * modelInputWidth * 3, 4);

        inputLeftArray = new float[modelInputWidth, modelInputWidth, 3];
        inputRightArray = new float[modelInputWidth, modelInputWidth, 3];

        rtLeft = new RenderTexture(modelInputWidth, modelInputHeight, 1, RenderTextureFormat.ARGB32);
        rtLeft.enableRandomWrite = true;
        rtLeft.Create();

        rtRight = new RenderTexture(modelInputWidth, modelInputHeight, 1, RenderTextureFormat.ARGB32);
        rtRight.enableRandomWrite = true;
        rtRight.Create();

        // With 4 anchors per axis the stride is 1/5 = 0.2.
        strideH = 1.0f / (anchorShape.y + 1);
        strideW = 1.0f / (anchorShape.x + 1);

        InitialModels();
    }

    static void InitialCropShader()
    {
        shaderCrop = Resources.Load<ComputeShader>("CropAndResize");
        shaderCrop.SetInt("resultWidth", modelInputWidth);
        shaderCrop.SetInt("resultHeight", modelInputHeight);
    }
    static void CropAnEye(RenderTexture rtCrop, Vector2Int P0)
    {
        shaderCrop.SetTexture(0, "InputImg", paddedTexture);
        shaderCrop.SetTexture(0, "Result", rtCrop);

        shaderCrop.SetInt("oriPosX", P0.x);
        shaderCrop.SetInt("oriPosY", P0.y);

        // Covers the 32x32 output in groups of 8 pixels per axis, i.e. 4 x 4 groups.
        shaderCrop.Dispatch(0, modelInputWidth / 8, modelInputHeight / 8, 1);

    }
    static void InitialModels()
    {
        string anchorModelPath = System.IO.Path.Combine(Application.streamingAssetsPath, "zentaRo/LeRisModel", anchorModelName);
        string regModelPath = System.IO.Path.Combine(Application.streamingAssetsPath, "zentaRo/LeRisModel", regModelName);

        anchorModel = InitialModel(anchorModelPath);
        // Both models take one 32x32x3 image, and the regression model also takes a 1x4x4x2 second
        // input.
        anchorModel.ResizeInputTensor(0, new int[] { 1, modelInputWidth, modelInputHeight, 3});
        anchorModel.AllocateTensors();
        outputAnchor = new float[anchorShape.x, anchorShape.y, 1];

        regModel = InitialModel(regModelPath);
        regModel.ResizeInputTensor(0, new int[] { 1, modelInputWidth, modelInputHeight, 3 });
        regModel.ResizeInputTensor(1, new int[] { 1, anchorShape.x, anchorShape.y, 2 });
        regModel.AllocateTensors();
        outputReg = new float[4, 4, 2];

        makeFooFilter();
    }

    static Interpreter InitialModel(string modelPath)
    {
        // Each interpreter uses two CPU threads and requests the GPU delegate.
        var options = new InterpreterOptions() { threads = 2 };
        options.AddGpuDelegate();
        return new Interpreter(FileUtil.LoadFile(modelPath),options);
    }
    static void makeFooFilter()
    {
        // Filled with ones and sized to match the regression model's second input.
        foofilter = new float[anchorShape.x, anchorShape.y, 2];
        for (int i = 0; i < anchorShape.x; i++)
        {
            for (int j = 0; j < anchorShape.y; j++)
            {
                foofilter[i, j, 0] = 1;
                foofilter[i, j, 1] = 1;
            }
        }
    }
}
