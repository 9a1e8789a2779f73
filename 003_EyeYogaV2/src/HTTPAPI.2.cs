/*
 * Sends GET, POST and PUT requests to the current server as Unity coroutines and leaves the
 * outcome in two static fields instead of returning it. Each verb builds its URL with CreateURL,
 * optionally adds a bearer token, waits for the request and then hands it to HandResponse.
 * HandResponse stores either the body or the caller's default in RESULT and sets ERROR_STATE.
 * Callers must run the coroutine to completion and read RESULT before another request finishes,
 * since every request writes the same fields.
 */
using System.Collections;
using System.Text;
using EyeYogaV2.Data;
using UnityEngine;
using UnityEngine.Networking;

public class HTTPAPI
{
    public static string RESULT = string.Empty;
    public static int ERROR_STATE = 0;

    /// <summary>
    /// dir is the path after the server base URL; def is what RESULT becomes if the request fails,
    /// and useBearToken false sends no Authorization header.
    /// </summary>
    public static IEnumerator GET(string dir, string def = null, bool useBearToken = true)
    {
        var url = CreateURL(dir);
        using (var quest = UnityWebRequest.Get(url))
        {
            // UnityWebRequest.timeout is in seconds, so a request is abandoned after two minutes
            // and reaches HandResponse as a failure.
            quest.timeout = 120;
            if (useBearToken)
            {
                quest.SetRequestHeader("Authorization", "Bearer " + AccountInfo.LoginToken);
            }
            Debug.Log("url ------------- : " + url);
            yield return quest.SendWebRequest();
            while (!quest.isDone)
            {
                Debug.Log("quest.isDone:" + quest.isDone);
                yield return null;
            }
            HandResponse(quest, def);
        }
    }

    public static IEnumerator POST(string dir, string data, string def = null, bool useBearToken = true)
    {
        var url = CreateURL(dir);
        using (var quest = UnityWebRequest.PostWwwForm(url, data))
        {
            quest.timeout = 120;
            quest.SetRequestHeader("Content-Type", "application/json");
            if (useBearToken)
            {
                quest.SetRequestHeader("Authorization", "Bearer " + AccountInfo.LoginToken);
            }
            // PostWwwForm would send the data form-encoded; replacing the upload handler sends the
            // raw UTF-8 bytes of the JSON string as the body, matching the Content-Type set above.
            quest.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(data));
            Debug.Log("url -------------- : " + url);
            Debug.Log("post data -------- : " + data);
            yield return quest.SendWebRequest();
            while (!quest.isDone)
            {
                Debug.Log("quest.isDone:" + quest.isDone);
                yield return null;
            }
            HandResponse(quest, def);
        }
    }

    public static IEnumerator PUT(string dir, string data, string def = null, bool useBearToken = true)
    {
        var url = CreateURL(dir);
        using (var quest = UnityWebRequest.Put(url, data))
        {
            quest.timeout = 120;
            quest.SetRequestHeader("Content-Type", "application/json");
            if (useBearToken)
            {
                quest.SetRequestHeader("Authorization", "Bearer " + AccountInfo.LoginToken);
            }
            quest.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(data));
            Debug.Log("url -------------- : " + url);
            Debug.Log("put data --------- : " + data);
            yield return quest.SendWebRequest();
            while (!quest.isDone)
            {
                Debug.Log("quest.isDone:" + quest.isDone);
                yield return null;
            }
            HandResponse(quest, def);
        }
    }

    public static string CreateURL(string dir)
    {
        var url = Setting.CurrentServerURL + dir;
        // Picks the separator so the fixed parameters extend any existing query: "user" becomes
        // "user?version=…", while "user?id=5" becomes "user?id=5&version=…".
        if (url.Contains("?"))
        {
            url += "&";
        }
        else
        {
            url += "?";
        }
        // Each value is concatenated as it is, without escaping.
        url = url + "version=" + Loading.version.ToString() + "&plateform=" + Loading.name_plateform + "&device_token=" + Login.GetUdid() + "&os=" + Loading.name_os + "&lang=" + TipsController.curr_words_key;
        return url;
    }

    private static void HandResponse(UnityWebRequest quest, string def = null)
    {
        // Only Success counts; Unity reports an HTTP error status as ProtocolError, which takes
        // the failure path.
        if (quest.result == UnityWebRequest.Result.Success)
        {
            ERROR_STATE = 0;
            RESULT = quest.downloadHandler.text;
            Debug.Log("return data ------ : " + RESULT);
            return;
        }
        if (quest.result == UnityWebRequest.Result.ConnectionError)
        {
            MessageBox.ShowMessageBox("ConnectionError : Failed to communicate with the server", null, null, MessageBox.Style.OKAndClose, MessageBox.MessageLavel.None);
        }
        else if (quest.result == UnityWebRequest.Result.ProtocolError)
        {
            MessageBox.ShowMessageBox("ProtocolError : The server returned an error response", null, null, MessageBox.Style.OKAndClose, MessageBox.MessageLavel.None);
        }
        else if (quest.result == UnityWebRequest.Result.DataProcessingError)
        {
            MessageBox.ShowMessageBox("DataProcessingError : The request succeeded in communicating with the server,but encountered an error when processing the received data", null, null, MessageBox.Style.OKAndClose, MessageBox.MessageLavel.None);
        }
        else if (quest.result == UnityWebRequest.Result.InProgress)
        {
            MessageBox.ShowMessageBox("InProgress :  The request hasn't finished yet.", null, null, MessageBox.Style.OKAndClose, MessageBox.MessageLavel.None);
        }
        // Every non-success result ends here, including one matched by none of the branches above:
        // ERROR_STATE becomes 1 and RESULT becomes def, which is null when the caller gave none.
        ERROR_STATE = 1;
        Debug.LogError(quest.error);
        Debug.Log("default data ----- : " + def);
        RESULT = def;
    }
}
