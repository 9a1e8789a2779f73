/*
 * Loads default API response text and scene data once into static fields that other classes read.
 * Load takes apidef.json from an asset bundle and decodes it into a Hashtable. It then re-encodes
 * each named section back to a JSON string, so callers get text per endpoint. The scene table
 * comes from Resources and is kept decoded.
 */
using System.Collections;
using EyeYogaV2;
using UnityEngine;

public class ApiDefaultJson
{
    public static bool IsLoaded;
	public static TextAsset txt_apidef;
	public static TextAsset txt_scene;

	public static string baseConfig;
	public static string configE;
	public static string treatPlanByUser;
	public static string caseInfo;
	public static string checkRecordByUser;
	public static string checkVersion;

	public static Hashtable scene;

	public static void Load()
	{
        if (!ApiDefaultJson.IsLoaded)
        {
            ApiDefaultJson.txt_apidef = BundleUnit.LoadBundle<TextAsset>("Assets/Res/Txt/apidef.json");
            Hashtable hashtable = JSON.jsonDecode(ApiDefaultJson.txt_apidef.text) as Hashtable;
            ApiDefaultJson.baseConfig = JSON.jsonEncode(hashtable["baseConfig"]);
            ApiDefaultJson.configE = JSON.jsonEncode(hashtable["configE"]);
            ApiDefaultJson.treatPlanByUser = JSON.jsonEncode(hashtable["treatPlanByUser"]);
            ApiDefaultJson.caseInfo = JSON.jsonEncode(hashtable["caseInfo"]);
            ApiDefaultJson.checkRecordByUser = JSON.jsonEncode(hashtable["checkRecordByUser"]);
            ApiDefaultJson.txt_scene = Resources.Load<TextAsset>("Txt/scene");
            ApiDefaultJson.scene = JSON.jsonDecode(ApiDefaultJson.txt_scene.text) as Hashtable;
            // IsLoaded is set only after every field above is filled, so an exception midway
            // leaves it false and the next call starts over.
            ApiDefaultJson.IsLoaded = true;
        }
    }
}
