/*
 * Builds a scrollable browser for choosing videos or pictures, either from local folders and
 * drives or from a list of network videos fetched from the server. OnEnable fills the disk
 * dropdown (or hides it in network mode) and starts GetAllFiles, which destroys the old rows,
 * lists subfolders and matching files, and calls Createobject once per entry. Each row gets a
 * Files component that points back here. Navigation history lives in the static OldPath list:
 * GetAllFiles appends to it on forward moves and Esc pops it on back moves. Video file rows are
 * also collected in list_VideoDir, which OnVideoFinish cycles through for autoplay, and the last
 * browsed location is saved under the LiSiDir key.
 */
using DG.Tweening;
using EyeYogaV2.Engine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class FilePath : MonoBehaviour
{
    public BVVideo videoPlayer;
    public GetVideoFile videoFile;
    /// <summary>
    /// Network videos grouped by their type key (the series code), rebuilt by StartLoadNetwrokVideo
    /// on each successful response.
    /// </summary>
    private Dictionary<string, List<NetworkVedioStruct>> vedioList;
    public static bool IsPLAY { get; set; } = false;
    /// <summary>
    /// Static, so the history outlives this component and is shared by every FilePath; Esc reads
    /// its last two entries to step back.
    /// </summary>
    public static List<string> OldPath = new List<string>();    //访问过的路径
    /// <summary>
    /// Rows made by Createobject; GetAllFiles destroys every one of them before it builds a new
    /// listing.
    /// </summary>
    public static List<GameObject> gameObjects = new List<GameObject>();    //当前路径下的文件
    /// <summary>
    /// Chooses both the accepted extension set (through Extensions) and how Createobject dresses
    /// file rows.
    /// </summary>
    public static FileType fileType = FileType.video;
    /// <summary>
    /// Kept free of duplicates by GetAllVideoPathToList.
    /// </summary>
    public static List<string> AllVideoPathList = new List<string>();    //播放过的视频路径

    /// <summary>
    /// Static and looked up by name in Awake, so all instances share the same dropdown.
    /// </summary>
    private static Dropdown dropdown;    //磁盘选择
    public GameObject Content;
    public GameObject item;
    public Sprite dirico, fileico;

    public Text tilet;      //路径
    public GameObject dirPic;
    public Button btnVideoScreen; //视屏放大缩小按钮

    public bool IsNetWorkVideo = false;
    public enum FileType { video, picture }

    /// <summary>
    /// Indexed by the FileType value: row 0 is video and row 1 is picture, so the row order must
    /// match the enum declaration.
    /// </summary>
    string[][] FileTypes = {
      new string[]{ ".mp4", ".mov", ".m4v", ".avi", ".flv", ".mkv", ".ts", ".webm", ".vob", ".ogg", ".ogv", ".mpg", ".wmv", ".3gp" },
      new string[]{ ".png" ,".jpg",".jpeg"}
        };

    /// <summary>
    /// Extensions accepted in the current mode; for example, picture (index 1) yields .png, .jpg
    /// and .jpeg.
    /// </summary>
    string[] Extensions
    {
        get
        {
            return FileTypes[(int)fileType];
        }
    }

    public List<string> rootDir = new List<string>();
    //当前目录文件夹
    public List<string> list_VideoDir = new List<string>();

    /// <summary>
    /// URL of the clip now playing, set by Files.Play and advanced by OnVideoFinish.
    /// </summary>
    public string currentUrl = "";
    /// <summary>
    /// Episode number passed to PlayVideo by OnVideoFinish.
    /// </summary>
    private int sode;
    /// <summary>
    /// Label used both as the history entry and as the path key for the network list; OnEnable
    /// swaps the default for the localized text.
    /// </summary>
    private string netwrokPath = "网络视频";
    /// <summary>
    /// Looks up the dropdown, the path label and the folder image by scene object name, so those
    /// objects must exist and be active when this component awakes.
    /// </summary>
    private void Awake()
    {
        IsPLAY = false;
        dropdown = GameObject.Find("DiskDropdown").GetComponent<Dropdown>();
        tilet = GameObject.Find("TextTilet").GetComponent<Text>();
        dirPic = GameObject.Find("DirImage");
    }

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Runs each time the panel is shown. Network mode hides the disk controls and lists the
    /// network videos. Otherwise the dropdown is rebuilt: the saved last path comes first when it
    /// is usable, then the desktop, history, My Videos, recent items and each logical drive, and
    /// option 0 is opened.
    /// </summary>
    private void OnEnable()
    {
        netwrokPath = TipsController.Text("网络视频");
        IsPLAY = false;
        if (IsNetWorkVideo)
        {
            dirPic.SetActive(false);
            dropdown.gameObject.SetActive(false);
            tilet.gameObject.SetActive(false);
            StartCoroutine(GetAllFiles(netwrokPath));
            return;
        }
        dropdown.gameObject.SetActive(true);
        dropdown.ClearOptions();
        string recent = Environment.GetFolderPath(Environment.SpecialFolder.Recent);   //最近使用
        string desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);  //当前用户桌面
        string history = Environment.GetFolderPath(Environment.SpecialFolder.History);   //历史记录
        string myVideos = Environment.GetFolderPath(Environment.SpecialFolder.MyVideos);   //我的视频

        // A stored value of "0", empty, or either network label is skipped, so the dropdown only
        // offers real folders.
        var directionPath = Edata.GetData("LiSiDir", "0");
        if (directionPath!=null && directionPath != "0" && directionPath != "" && directionPath != "网络视频" && directionPath != "Internet videos")
        {
            dropdown.options
            .Add(new Dropdown.OptionData() { text = directionPath });
        }

        dropdown.options
        .Add(new Dropdown.OptionData() { text = desktop });
        dropdown.options
        .Add(new Dropdown.OptionData() { text = history });
        dropdown.options
        .Add(new Dropdown.OptionData() { text = myVideos });
        dropdown.options
        .Add(new Dropdown.OptionData() { text = recent });
        string[] driver = System.IO.Directory.GetLogicalDrives();//得到所有逻辑驱动器
        foreach (string item in driver)
        {
            dropdown.options
            .Add(new Dropdown.OptionData() { text = item });
        }
        // Option 0 is the saved path when one was added, otherwise the desktop.
        dropdown.value = 0;
        tilet.text = dropdown.options[dropdown.value].text;

        StartCoroutine(GetAllFiles(tilet.text));
    }


    //得到所有视频的路径
    public void GetAllVideoPathToList(string pa)
    {
        // A linear scan keeps the list unique: a path that is already present returns without
        // being added.
        foreach (var item in AllVideoPathList)
        {
            if (pa== item)
            {
                return;
            }
        }
        AllVideoPathList.Add(pa);
    }

    /// <summary>
    /// 获取 当前目录下的所有文件
    /// </summary>
    /// <param name="path"></param>
    /// <param name="b">是否是返回</param>
    /// <returns></returns>
    public IEnumerator GetAllFiles(string path, bool b = false, List<NetworkVedioStruct> list=null)
    {

        // The target is shown in both the dropdown caption and the title. When b is false this is
        // a forward move and is pushed to OldPath; a network episode list is pushed under the
        // network label instead of its own name. Esc passes true so that going back does not push
        // again.
        dropdown.captionText.text = path;
        tilet.text = path;
        if (!b)
        { 
            if(list!=null)
            OldPath.Add(netwrokPath);
            else
            OldPath.Add(path);
        }
        // Old rows are destroyed and list_VideoDir is emptied first, so autoplay only cycles the
        // new listing.
        foreach (var item in gameObjects)
        {
            Destroy(item);
        }
        gameObjects.Clear();

        list_VideoDir.Clear();
        // Either network label triggers the HTTP request, and the rows are built only when
        // ERROR_STATE is 0. This branch ends the coroutine without saving LiSiDir.
        if (path == "Internet videos" ||path=="网络视频")
        {
            yield return HTTPAPI.GET("animationUrl");

            if (HTTPAPI.ERROR_STATE == 0)
            {
                Hashtable json = JSON.jsonDecode(HTTPAPI.RESULT) as Hashtable;
                StartLoadNetwrokVideo(json);
            }
            yield break;

        }
        else if(list!=null && list.Count>0)
        {
            // A non-empty list comes from a clicked series row: each entry becomes a playable file
            // row, and the network label is saved as the last location.
            for (var i=0; i<list.Count;i++)
            {
                Createobject(list[i].url, list[i].subName,int.Parse(list[i].episode),true);
            }
            Edata.SetData("LiSiDir", netwrokPath);
        }
        else
        {
            // For a local folder, subfolders that are not hidden become folder rows first. Then
            // non-hidden files whose extension is in Extensions become file rows, and the folder
            // is saved as the last location.
            DirectoryInfo matesDirectory = new DirectoryInfo(path);
            DirectoryInfo[] directorys = matesDirectory.GetDirectories();
            FileInfo[] files = matesDirectory.GetFiles();
            foreach (DirectoryInfo item in directorys)
            {
                if ((item.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden)
                {//不是隐藏
                    Createobject(item.FullName, item.Name, 0, false);
                }
            }
            foreach (FileInfo item in files)
            {
                if ((item.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden && GetExtension(item.Extension))
                {// 不是隐藏 且扩展名匹配
                    Createobject(item.FullName, item.Name, 0, true); ;
                }
            }
            Edata.SetData("LiSiDir", path);
        }

    }

    /// <summary>
    /// Acts only when the response code is "10000". Each item in content becomes a
    /// NetworkVedioStruct grouped by its series code. A series with more than one entry becomes one
    /// folder row that carries the whole list, while a single-entry series becomes a direct file
    /// row.
    /// </summary>
    private void StartLoadNetwrokVideo(Hashtable json)
    {
        if(HashTool.RandHash(json,"code").ToString() == "10000")
        {
            if (vedioList != null)
            {
                vedioList.Clear();
            }
            vedioList = new Dictionary<string, List<NetworkVedioStruct>>();
            ArrayList vedios = HashTool.RandHash(json, "content") as ArrayList;
            for (int i = 0; i < vedios.Count; i++)
            {
                NetworkVedioStruct stru = new NetworkVedioStruct();
                Hashtable data = HashTool.ObjAsHashtable(vedios[i]);
                stru.name = HashTool.RandHash(data, "seriesCode").ToString();
                stru.type = HashTool.RandHash(data, "seriesCode").ToString();
                stru.url = HashTool.RandHash(data, "url").ToString();
                stru.subName = HashTool.RandHash(data, "name").ToString();
                stru.episode = HashTool.RandHash(data, "episode").ToString();
                AddVedioList(stru.type, stru);
            }
            list_VideoDir.Clear();
            
            foreach (var item in vedioList)
            {
                if (item.Value.Count > 1)
                {
                    // Entries whose episode is "2" are shown only when TreatManager.currentStage
                    // is 2; for a multi-entry series only its first entry is checked.
                    if(TreatManager.currentStage == 2 || item.Value[0].episode!="2")
                    Createobject(item.Value[0].name, item.Value[0].name, int.Parse(item.Value[0].episode), false,item.Value);
                }
                else
                {
                    for (var ii = 0; ii < item.Value.Count; ii++)
                    {
                        if (TreatManager.currentStage == 2 || item.Value[ii].episode != "2")
                            Createobject(item.Value[ii].url, item.Value[ii].name, int.Parse(item.Value[0].episode), true);
                    }
                }
            }

        }
    }

    /// <summary>
    /// Appends to the list for type and creates that list on its first entry, so entries keep
    /// response order within each group.
    /// </summary>
    private void AddVedioList(string type,NetworkVedioStruct stru)
    {
        if(vedioList.ContainsKey(type))
        {
            vedioList[type].Add(stru);
        }
        else
        {
            List<NetworkVedioStruct> list = new List<NetworkVedioStruct>();
            list.Add(stru);
            vedioList.Add(type, list);
        }
    }

    /// <summary>
    /// One network video entry with every field stored as a string; episode is later parsed with
    /// int.Parse, so it must hold an integer.
    /// </summary>
    public class NetworkVedioStruct
    {
        public string type = "";
        public string name = "";
        public string subName = "";
        public string url = "";
        public string episode;
    }

    /// <summary>
    /// Case-insensitive exact match against the current Extensions; for example, ".MP4" matches
    /// ".mp4" in video mode. Any exception is logged and counts as no match.
    /// </summary>
    bool GetExtension(string name)
    {
        try
        {
            foreach (var item in Extensions)
            {
                if (name.ToLower() == item.ToLower())
                {
                    return true;
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }
        return false;
    }

    /// <summary>
    /// Steps back one level. With more than one history entry, it reloads the second-to-last entry
    /// and drops the last. With exactly one non-empty entry, it derives a parent path by splitting
    /// on backslashes, then reloads it and overwrites both that entry and the saved location; the
    /// network label is kept as it is. An empty history throws at index 0, and the exception is
    /// only logged.
    /// </summary>
    private void Esc()
    {
        char ia = '\\';
        try
        {
            var s0 = OldPath[0].Split(ia);
            var s1 = s0[0] + ia.ToString();

            if (OldPath.Count > 1)
            {
                var Url = OldPath[OldPath.Count - 2];
                StartCoroutine(GetAllFiles(Url, true));
                OldPath.RemoveAt((OldPath.Count - 1));
            }
            else if (OldPath.Count == 1 && OldPath[0] != "")
            {
                if (OldPath[0] == netwrokPath)
                {
                    s1 = netwrokPath;
                }
                else
                {
                    // s1 already holds part 0, and the loop stops before the last two parts, so
                    // only parts 1 to Length-3 are added. For example, "C:\A\B\" splits into C:,
                    // A, B and an empty part, giving "C:\A\", while "C:\A\B" gives "C:\".
                    for (int i = 0; i < s0.Length - 2; i++)
                    {
                        if (i > 0)
                        {
                            s1 = s1 + s0[i] + ia.ToString();
                        }
                    }
                }
                Debug.LogError(s1);
                StartCoroutine(GetAllFiles(s1, true));
                OldPath[0] = s1;
                Edata.SetData("LiSiDir", s1);
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }

    }

    /// <summary>
    /// Instantiates a row from the item template under Content and attaches a Files component that
    /// holds the URL, episode, file flag, optional episode list and a reference back here. The
    /// template's child 0 is the icon, child 1 is the name label, and child 2 is the action button
    /// with its label as its first child. Picture rows load their icon from url, video rows are
    /// appended to list_VideoDir, and any exception is logged rather than thrown.
    /// </summary>
    void Createobject(string url, string name, int sode, bool Isfile,List<NetworkVedioStruct> list=null)
    {
        try
        {
            GameObject go = Instantiate(item, Content.transform);
            var file = go.AddComponent<Files>();
            file.IsFile = Isfile;
            file.Url = url;
            file.sode = sode;
            file.netVedioList = list;
            file.filePath = this;
            // Overwritten by every row, so after a listing it holds the episode of the last row
            // created.
            this.sode = sode;
            go.transform.GetChild(1).GetComponent<Text>().text = name;
            if (!Isfile)
            {// 文件夹
                go.transform.GetChild(0).GetComponent<Image>().sprite = dirico;
            }
            else
            {//文件
                if (fileType == FileType.picture)
                {
                    go.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = "上传";
                    go.transform.GetChild(0).GetComponent<Image>().sprite = default;
                    StartCoroutine(Files.LoadPng(url, go.transform.GetChild(0).GetComponent<Image>()));
                }
                else if (fileType == FileType.video)
                {
                    list_VideoDir.Add(file.Url);
                    go.transform.GetChild(2).GetChild(0).GetComponent<Text>().text =TipsController.Text("播放");
                    go.transform.GetChild(0).GetComponent<Image>().sprite = fileico;
                }
            }
            go.SetActive(true);
            gameObjects.Add(go);
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }

    }

    /// <summary>
    /// 视频列表 返回上一级事件
    /// </summary>
    public void OnBtnExitClick() 
    {
        Esc();
    }

    /// <summary>
    /// 播放视频，播放完毕的回调函数
    /// </summary>
    public void OnVideoFinish()
    {
        // Moves to the next URL in list_VideoDir and wraps after the last one; for example, with 3
        // entries and the current clip at index 2, index 0 plays next. A current URL that is not
        // in the list also starts again at index 0.
        Debug.Log("OnVideoFinish");

        int i = 0;
        if (list_VideoDir.Contains(currentUrl))
        {
            i = list_VideoDir.IndexOf(currentUrl) + 1;
            if (i > list_VideoDir.Count - 1)
            {
                i = 0;
            }
        }

        currentUrl = list_VideoDir[i];
        videoPlayer.videoURL = currentUrl;
        videoPlayer.PlayVideo(sode);
    }

    /// <summary>
    /// 关闭选择视频面板
    /// </summary>
    public void OnBtnCloseClick()
    {
        // Shrinks the panel to zero over 0.4 seconds and deactivates it only once the tween
        // completes.
        transform.DOScale(Vector3.zero, 0.4f).OnComplete(()=> {
                gameObject.SetActive(false);
                });
    }
    /// <summary>
    /// 盘符选项变化
    /// </summary>
    public void OnDropdownOnValueChanged()
    {
        try
        {
            // The chosen option loads as a forward move, so it is pushed to OldPath.
            var currentUrl = dropdown.options[dropdown.value].text;
            dropdown.captionText.text = currentUrl;
            tilet.text = currentUrl;
            StartCoroutine(GetAllFiles(currentUrl));
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }
    }

}
