/*
 * Controls the video source panel. Opening it shows the mobile group and hides the file browser.
 * The local and network buttons set FilePath's mode before activating it, so FilePath's OnEnable
 * lists the matching source. PickVideo is a separate path through NativeGallery that plays the
 * chosen gallery video directly and closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GetVideoFile : MonoBehaviour
{
    public GameObject mobile;
    public FilePath filePath;   //本地视频路径选择界面
    public Button localBtn;
    public Button networkBtn;
    public Button closeBtn;

    private void Awake()
    {
        // When Loading.IsALBVersion is set, the network button is hidden, leaving only local
        // selection.
        if (Loading.IsALBVersion)
            networkBtn.gameObject.SetActive(false);
    }

    void Start()
    {
    }
    /// <summary>
    /// 打开视频路径选择界面
    /// </summary>
    public void OpenSelectPanel()
    {
        gameObject.SetActive(true);
        mobile.SetActive(true);
        filePath.gameObject.SetActive(false);
    }
    /// <summary>
    /// 关闭视频路径选择界面
    /// </summary>
    public void CloseSelectPanel() 
    {
        gameObject.SetActive(false);
    }
    /// <summary>
    /// 选择本地视频
    /// </summary>
    public void OnLocalBtnClick()
    {
        filePath.IsNetWorkVideo = false;
        filePath.gameObject.SetActive(true);
        // The mode is set before SetActive because OnEnable reads it. Scale starts at zero so the
        // browser grows to full size over 0.3 seconds.
        filePath.transform.localScale = Vector3.zero;
        filePath.transform.DOScale(Vector3.one, 0.3f);
    }

    /// <summary>
    /// 选择网络视频
    /// </summary>
    public void OnNetworkBtnClick()
    {
        filePath.IsNetWorkVideo = true;
        filePath.gameObject.SetActive(true);
        filePath.transform.localScale = Vector3.zero;
        filePath.transform.DOScale(Vector3.one, 0.3f);

    }

    /// <summary>
    /// 关闭当前界面
    /// </summary>
    public void OnCloseClick()
    {
        gameObject.SetActive(false);
    }


    /// <summary>
    /// Returns false without opening a picker when one is already busy or when
    /// OpenStorageReadPermission returns false. Otherwise it opens the picker and returns true
    /// before the user chooses. The callback ignores an empty path; otherwise it records the path,
    /// plays it with episode 0 and closes the panel.
    /// </summary>
    public bool PickVideo()
    {
        Debug.Log("PickVideo");
        // Don't attempt to import if there is already an ongoing import
        if (NativeGallery.IsMediaPickerBusy())
        {
            Debug.Log("PickVideo IsMediaPickerBusy");
            return false;
        }
        if (!OpenStorageReadPermission())
        {
            Debug.Log("PickVideo OpenStorageReadPermission");
            return false;
        }
        NativeGallery.GetVideoFromGallery((path) =>
        {
            Debug.Log("已经选择本地视频");
            Debug.Log("Url : " + path);
            if (string.IsNullOrEmpty(path))
            {
                Debug.Log("Url : 未选择视频");
                return;
            }
            filePath.GetAllVideoPathToList(path);
            filePath.videoPlayer.videoURL = path;
            filePath.videoPlayer.PlayVideo(0);
            CloseSelectPanel();
        }, "Select a video", "video/*");
        return true;
    }

    private static bool OpenStorageReadPermission()
    {
        return false;
    }
}
