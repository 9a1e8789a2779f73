/*
 * Reads 3D calibration offsets from a text file in shared Android storage, stores them in
 * AutoStereo.DeltaHVO and records the outcome as a status string. ReadSsvDocument needs all-files
 * access. If that access is missing, it opens the system settings screen for granting it. It then
 * stops with a failure status if access is still absent.
 */
using UnityEngine;
using System;
using System.IO;
using System.Globalization;
using zentaRo;
using TensorFlowLite;

public class DeltaManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    string ParameterFilePath = "storage/emulated/0/Documents/SSV3dData/3d_calib_param_for_unity.txt";

    /// <summary>
    /// Keeps this default until ReadSsvDocument runs; every exit path of that method overwrites it.
    /// </summary>
    string readParameterFileResult = "Read Parameter Fail";

    public string ReadParameterFileResult { get { return readParameterFileResult; } }

    public void ReadSsvDocument()
    {
        string path = @ParameterFilePath;

        AndroidJavaClass Environment = new AndroidJavaClass("android.os.Environment");
        if (!Environment.CallStatic<bool>("isExternalStorageManager"))
        {
            AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaClass settings = new AndroidJavaClass("android.provider.Settings");
            string permissionAction = settings.GetStatic<string>("ACTION_MANAGE_APP_ALL_FILES_ACCESS_PERMISSION");
            AndroidJavaClass uri = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject androidUri = uri.CallStatic<AndroidJavaObject>("parse", "package:" + Application.identifier);
            AndroidJavaObject appIntent = new AndroidJavaObject("android.content.Intent", permissionAction, androidUri);
            // startActivity returns without waiting for the user, so the check below sees the
            // permission as it stood when the screen opened; a later call can succeed once access
            // is granted.
            activity.Call("startActivity", appIntent);
        }

        if (!Environment.CallStatic<bool>("isExternalStorageManager"))
        {
            readParameterFileResult = "Fail：No Permission To Get Device File";
            return;
        }

        if (!File.Exists(path))
        {
            readParameterFileResult = "Fail：No Delta Parameter in Device Storage";
            return;
        }

        try
        {
            // Expects at least three comma-separated numbers, parsed with the invariant culture so
            // '.' is the decimal mark on any device locale; too few values or an unparsable one
            // throw and are reported by the catch.
            string[] data = AutoStereo.ReadUnityParamStrFromDocument(path).Split(',');
            AutoStereo.DeltaHVO = new Vector3(float.Parse(data[0], CultureInfo.InvariantCulture), float.Parse(data[1], CultureInfo.InvariantCulture), float.Parse(data[2], CultureInfo.InvariantCulture));
            readParameterFileResult = "Read Storage Data Success";
        }
        catch
        {
            readParameterFileResult = "Fail：Read Storage Data Error";
        }
    }
}
