/*
 * Handles clicks on one browser row built by FilePath. A folder row asks FilePath to list its path
 * or its episode list. A file row starts playback through FilePath's player and closes the
 * selection panel. A second click within 0.5 seconds only records the path and restarts the timer,
 * so a double click does not start playback twice. LoadPng fills a row icon from an image URL.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class Files : MonoBehaviour
{
    public bool IsFile;
    public string Url;

    public int sode;

    public static List<Image> images = new List<Image>();
    public Button BtnPlay;
    public List<FilePath.NetworkVedioStruct> netVedioList;
    /// <summary>
    /// True for 0.5 seconds after a play; cleared by IE and whenever the row is disabled.
    /// </summary>
    public bool To2Click = false;
    public FilePath filePath;
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(onClick);
    }
    

    /// <summary>
    /// Marks the URL as current and records it as played before handing it to the player with this
    /// row's episode number.
    /// </summary>
    void Play()
    {
        Debug.Log("已经选择网络视频");
        Debug.Log("Url : " + Url);
        BVController.StartTime();
        filePath.currentUrl = Url;
        filePath.GetAllVideoPathToList(Url);
        gameObject.SetActive(false);
        filePath.videoPlayer.videoURL = Url;
        filePath.videoPlayer.PlayVideo(sode);
        filePath.videoFile.CloseSelectPanel();
    }

    public void onClick()
    {
        Debug.Log("Files ---------- onClick");
        if (IsFile)
        {
            if (!To2Click)
            {
                 To2Click = true;
                StartCoroutine(IE());
                if (IsFile)
                    Play();
            }
            else
            {
                filePath.GetAllVideoPathToList(Url);
                BVController.StartTime();
            }
        }
        else
        {
            StartCoroutine(filePath.GetAllFiles(Url,false,netVedioList));
        }       
    }

    IEnumerator IE()
    {
        yield return new WaitForSeconds(0.5f);
       To2Click = false;
    }

    /// <summary>
    /// Deactivating the row, as Play does, stops IE before it can clear the flag, so the flag is
    /// cleared here.
    /// </summary>
    void OnDisable()
    {
        To2Click = false;
    }

    /// <summary>
    /// Downloads url as a texture and sets a sprite that covers the whole texture with a centred
    /// pivot; on a network error the image is left unchanged.
    /// </summary>
    public static IEnumerator LoadPng(string url, Image image)
    {
        UnityWebRequest request = UnityWebRequest.Get(url);
        DownloadHandlerTexture texture = new DownloadHandlerTexture(true);
        request.downloadHandler = texture;
        yield return request.SendWebRequest();
        if (!request.isNetworkError)
        {
            Sprite picInfo = Sprite.Create(texture.texture, new Rect(0f, 0f, texture.texture.width, texture.texture.height), new Vector2(0.5f, 0.5f));

            image.sprite = picInfo;
        }

    }
}
