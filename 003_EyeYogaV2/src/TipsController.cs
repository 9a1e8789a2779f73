/*
 * Reads the saved language and loads three lookup tables from JSON text assets into static
 * dictionaries: tips keyed by scene name, word translations and audio addresses. The getters then
 * serve text and clips from those tables. Load must run before any getter, because the chosen
 * language key selects the tips folder and the column read from the word and audio tables. Clips
 * are loaded through Addressables and block until ready, then play through the one AudioSource
 * held by the instance registered in Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using EyeYogaV2.Engine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

public class TipsController : MonoBehaviour {

    public string assets_path_words = "Assets/Res/Txt/words07.json";
    public string assets_path_tips = "Assets/Res/Txt/tips.json";
    public string assets_path_audios = "Assets/Res/Txt/audios.json";

    public static string curr_words_key;
    public static TipsController _instance;
    /// <summary>
    /// Taken from the same GameObject; every Play and StopPlay call goes through this one source.
    /// </summary>
    AudioSource audioSource;

    void Awake () {
        _instance = this;

        audioSource = GetComponent<AudioSource> ();
    }

    /// <summary>
    /// Load tips && words && audios
    /// </summary>
    public static void Load () {

        Debug.Log ("----- TipsController Start Load -----");

        var language = Edata.GetData ("lang", "0");
        // Example: a stored "0", or no value, gives "cn"; a stored "en" is used as the key
        // directly.
        if (String.IsNullOrEmpty (language) || language == "0") {
            curr_words_key = "cn";
        } else {
            curr_words_key = language;
        }

        // All three loaders read curr_words_key, so it must be set before they run.
        load_tips ();
        load_words ();
        load_audios ();

        Debug.Log ("----- TipsController Loaded -----");
    }

    /// <summary>
    /// Load tips
    /// </summary>
    public static void load_tips () {

        // Clearing first lets Load run again, for example after a language change, without Add
        // throwing on keys that already exist.
        keyValuesTips.Clear ();

        // Example: the key "cn" gives "Assets/Res/Txt/cn/tips.json".
        string path_tips = "Assets/Res/Txt/" + curr_words_key + "/tips.json";
        var text = BundleUnit.LoadBundle<TextAsset> (path_tips);

        ArrayList list = (ArrayList) JSON.jsonDecode (text.text);
        foreach (Hashtable t in list) {
            string scence = t["scence"] as string;
            // Add throws if two rows share a scene name or if a row has no "scence" string.
            keyValuesTips.Add (scence, t);
        }
    }

    /// <summary>
    /// Load words
    /// </summary>
    public static void load_words () {

        keyValuesWords.Clear ();

        string path_words07 = "Assets/Res/Txt/words07.json";
        string path_words08 = "Assets/Res/Txt/words08.json";
        string path_words09 = "Assets/Res/Txt/words09.json";
        var text07 = BundleUnit.LoadBundle<TextAsset> (path_words07);
        var text08 = BundleUnit.LoadBundle<TextAsset> (path_words08);
        var text09 = BundleUnit.LoadBundle<TextAsset> (path_words09);

        ArrayList list07 = (ArrayList) JSON.jsonDecode (text07.text);
        ArrayList list08 = (ArrayList) JSON.jsonDecode (text08.text);
        ArrayList list09 = (ArrayList) JSON.jsonDecode (text09.text);

        // The files are merged in the order 07, 08, 09, and an id that is already present is
        // skipped, so the earliest file wins. A row without the language column stores null, and
        // Text then falls back to the id.
        foreach (Hashtable t in list07) {
            string id = t["id"] as string;
            string text = t[curr_words_key] as string;
            if (!keyValuesWords.ContainsKey (id)) {
                keyValuesWords.Add (id, text);
            }
        }

        foreach (Hashtable t in list08) {
            string id = t["id"] as string;
            string text = t[curr_words_key] as string;
            if (!keyValuesWords.ContainsKey (id)) {
                keyValuesWords.Add (id, text);
            }
        }

        foreach (Hashtable t in list09) {
            string id = t["id"] as string;
            string text = t[curr_words_key] as string;
            if (!keyValuesWords.ContainsKey (id)) {
                keyValuesWords.Add (id, text);
            }
        }
    }

    /// <summary>
    /// Load audios
    /// </summary>
    public static void load_audios () {

        keyValuesAudios.Clear ();

        string path_audios = "Assets/Res/Txt/audios.json";
        var text = BundleUnit.LoadBundle<TextAsset> (path_audios);

        ArrayList list = (ArrayList) JSON.jsonDecode (text.text);
        foreach (Hashtable t in list) {
            string id = t["id"] as string;
            string text_name = t[curr_words_key] as string;
            // Unlike the word tables, a duplicate id here makes Add throw.
            keyValuesAudios.Add (id, text_name);
        }
    }

    #region getter

    public static string TipsText () {

        // Tips are looked up by the name of the scene that is current when this is called.
        string curr_scence = SceneManager.currentSceneInfo.sceneName;
        if (!keyValuesTips.ContainsKey (curr_scence)) {
            return string.Empty;
        }

        var t = keyValuesTips[curr_scence];
        // A null element in the decoded list is stored as a null entry, which this check catches.
        if (t == null) {
            Debug.Log (curr_scence + " TipsText is null");
            return string.Empty;
        }

        // A missing or non-string "tips_word" gives an empty string rather than null.
        string tips_word = t["tips_word"] as string;
        if (tips_word == null) {
            return string.Empty;
        }

        return tips_word;
    }

    public static void TipsAudio () {

        string curr_scence = SceneManager.currentSceneInfo.sceneName;
        if (!keyValuesTips.ContainsKey (curr_scence)) {
            return;
        }

        var t = keyValuesTips[curr_scence];
        if (t == null) {
            Debug.Log (curr_scence + " TipsAudio is null");
            return;
        }

        string tips_audio = t["tips_audio"] as string;
        if (tips_audio == null) {
            return;
        }

        // WaitForCompletion blocks the calling frame until the clip is loaded or the load fails.
        var handle = Addressables.LoadAssetAsync<AudioClip> (tips_audio);
        handle.WaitForCompletion ();
        if (handle.Status == AsyncOperationStatus.Succeeded) {
            Play (handle.Result);
        } else {
            Debug.LogWarning ($"缺少音频: {tips_audio}");
        }
    }

    public static string Text (string id) {

        if (String.IsNullOrEmpty (id))
            return id;

        // Trimming spaces and both ASCII and full-width colons from each end means "Start:" and
        // "Start：" both look up "Start".
        var key = id.Trim (new char[] { ' ', ':', '：' });
        if (!keyValuesWords.ContainsKey (key))
            return id;

        var text = keyValuesWords[key];
        if (String.IsNullOrEmpty (text))
            return id;

        // Either colon form on the input comes back as one ASCII colon after the translation; a
        // lookup miss or an empty translation returns the original id unchanged.
        if (id.EndsWith (":") || id.EndsWith ("："))
            return text + ":";
        else
            return text;
    }

    public static AudioClip Audio (string id) {

        // With an unknown id, this logs and returns null, and Play(string) then does nothing.
        if (!keyValuesAudios.ContainsKey (id)) {
            Debug.Log ("Audio id : " + id + " NULL");
            return null;
        }

        string text = keyValuesAudios[id];

        var handle = Addressables.LoadAssetAsync<AudioClip> (text);
        handle.WaitForCompletion ();
        if (handle.Status == AsyncOperationStatus.Succeeded) {
            return handle.Result;
        } else {
            Debug.LogWarning ($"缺少音频: {text}");
        }

        return null;
    }

    #endregion

    #region audio control

    public static void Play (AudioClip clip) {
        if (_instance == null)
            return;

        Debug.Log ("Play AudioClip ...");

        // Stops what the source is playing so a new tip does not overlap the previous one.
        if (_instance.audioSource.isPlaying) {
            _instance.audioSource.Stop ();
        }
        // The volume comes from the saved "Sound_Tips" value, which defaults to "0", meaning
        // silence until a value is saved.
        float Vol = GetVol ();
        _instance.audioSource.PlayOneShot (clip, Vol);
    }

    public static void Play (string id) {
        // Any exception from the lookup or the playback is logged here instead of reaching the
        // caller.
        try {

            string temp = Edata.GetData ("Sound_Tips", "0");
            AudioClip clip = Audio (id);
            if (clip == null)
                return;

            Play (clip);
        } catch (Exception e) {
            Debug.LogError (e.Message);
            Debug.LogError (e.StackTrace);
        }
    }

    public static void StopPlay () {
        if (_instance == null)
            return;

        if (_instance.audioSource.isPlaying) {
            _instance.audioSource.Stop ();
        }
    }

    public static void SetVol (float vol) {
        // This sets the source's base volume, which the per-clip scale in PlayOneShot multiplies;
        // it does not save anything to Edata.
        _instance.audioSource.volume = vol;
    }

    public static float GetVol () {
        return float.Parse (Edata.GetData ("Sound_Tips", "0"));
    }

    /// <summary>
    /// Standard audio play position
    /// </summary>
    public static Vector3 AudioPositon () {

        // Tries the main camera, then the current camera, then the first listed camera, and falls
        // back to the origin.
        if (Camera.main != null)
            return Camera.main.transform.position;
        if (Camera.current != null)
            return Camera.current.transform.position;
        if (Camera.allCamerasCount > 0)
            return Camera.allCameras[0].transform.position;
        return new Vector3 (0, 0, 0);
    }

    #endregion

    /// <summary>
    /// 配置 key tips
    /// </summary>
    public static Dictionary<string, Hashtable> keyValuesTips = new Dictionary<string, Hashtable> ();

    /// <summary>
    /// 配置 key 3word
    /// </summary>
    public static Dictionary<string, string> keyValuesWords = new Dictionary<string, string> ();
    /// <summary>
    /// 配置 key audio
    /// </summary>
    public static Dictionary<string, string> keyValuesAudios = new Dictionary<string, string> ();
}
