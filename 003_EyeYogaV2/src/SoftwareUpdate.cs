/*
 * Checks for and fetches a newer build. Update calls CheckUdate while the static state is 0.
 * CheckUdate waits until base config has loaded and a non-carrier network is available, then sets
 * state to 1 so the check stops repeating. When the config version is higher, iOS only shows an
 * update box. Other platforms look for the package in the downloads folder, verify it by MD5, and
 * either offer installation or download it from a randomly chosen mirror into a .downloading file.
 * A verified download is renamed and state returns to 0, so the next frame's check finds the file
 * and shows the install box.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;
using UnityEngine.Networking;
using UnityEngine;

using Process = System.Diagnostics.Process;

public class SoftwareUpdate : MonoBehaviour
{
    // 状态定义
    public static int state;
    /// <summary>
    /// The final package path, downloads/ plus version plus version_app. Start builds it from the
    /// running version, and CheckUdate replaces it with the server version. CleanAll keeps only the
    /// file at this path.
    /// </summary>
    public static string exe_path;
    public static string dl_path;

    /// <summary>
    /// Download outcome: 1 while on a local network, 2 verified, 3 no network, carrier data or a
    /// request error, 4 hash mismatch.
    /// </summary>
    public static int dl_state; 
    public static float dl_progress;
   
    public Hashtable h_base_config;

    void Start()
    {
        state = 0;
        dl_state = 0;
        exe_path = Application.persistentDataPath + "/downloads/" + Loading.version.ToString() + Loading.version_app;
        
    }

    void Update()
    {
    
        // ALB builds never check for updates.
        if (Loading.IsALBVersion)
        {
            return;
        }
        if (state == 0)
        {
            CheckUdate();
        }
    }

    void CheckUdate()
    {
        // Only a State_BaseConfig of 2 lets the check proceed. Otherwise state stays 0 and the
        // check runs again next frame.
        if (BLL.State_BaseConfig != 2)
        {
            state = 0;
            return;
        }

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            state = 0;
            return;
        }

        // Carrier data is treated like no connection, so downloads only start on other networks.
        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            state = 0;
            return;
        }

        h_base_config = BLL.baseConfig;

        // Setting state to 1 before the version comparison stops Update from re-entering the
        // check. Only a verified download or the next Start puts it back to 0.
        state = 1;

        int _version = Convert.ToInt32(h_base_config[Loading.version_str]);
        string _md5 = h_base_config[Loading.name_md5].ToString();

        // Versions compare as integers; for example, a running version 120 against a config value
        // of 121 takes the update path.
        if (Loading.version < _version)
        {
            if (Loading.IsIOS)
            {
                MessageBox.Show(new MessageBoxParam0()
                {
                    boxUnit = 4, // 版本更新框: BoxUnits 0 消息 1 筛查 2 激活 3 协议
                    onCloseClick = null,
                    style = MessageBox.Style.OK,
                    lavel = MessageBox.MessageLavel.None,
                    msg = h_base_config[Loading.updateInfo_ios].ToString(),
                    onOKClick = null
                });

                return;
            }
            Debug.Log("不是最新版本 需要更新...");

            exe_path = Application.persistentDataPath + "/downloads/";
            exe_path = exe_path + _version.ToString() + Loading.version_app;
            dl_path = exe_path + ".downloading"; 

            Debug.Log("更新包路径 : " + exe_path);
            Debug.Log("接口MD5    : " + _md5);
            // An existing package with a matching hash goes to the install prompt. A mismatched
            // one is deleted, and since state stays 1, no download starts until state is reset to
            // 0.
            if (File.Exists(exe_path))
            {
                Debug.Log("更新包已存在");
                string filemd5 = MD5(exe_path);
                Debug.Log("计算后的MD5 : " + filemd5);
                Debug.Log("网站上的MD5 : " + _md5);
                if (filemd5 == _md5)
                {
                    Debug.Log("弹出安装界面");
                    StartCoroutine(ShowInstallBox());
                }
                else
                {
                    Debug.Log("清理残留安装包");
                    File.Delete(exe_path);
                }
                return;
            }

            Debug.Log("更新包不存在");
            ArrayList ar_downloads = h_base_config[Loading.name_download] as ArrayList;
            // Random.Range with int arguments excludes the upper bound, so r is a valid index into
            // the mirror list.
            int r = UnityEngine.Random.Range(0, ar_downloads.Count);
            string url_downloads = ar_downloads[r].ToString();
            Debug.Log("下载地址 : " + url_downloads);
            // The package downloads to dl_path, not exe_path, so a partial file never sits at the
            // final name.
            StartCoroutine(Download(url_downloads, dl_path,_md5));

        }
        else
        {
            Clean();
        }
    }

    IEnumerator Download(string url, string path,string md5)
    {
        using (var webRequest = UnityEngine.Networking.UnityWebRequest.Get(url))
        {
            DownloadHandlerFile dlFile = new DownloadHandlerFile(path);
            // If the request is aborted, the partial file is removed.
            dlFile.removeFileOnAbort = true;
            webRequest.downloadHandler = dlFile;
            webRequest.SendWebRequest();

            if (webRequest.isNetworkError || webRequest.isHttpError)
            {
                Debug.LogError(webRequest.error);
                dl_state = 3;
                yield break;
            }
            else
            {
                while (!webRequest.isDone)
                {
                    dl_progress = webRequest.downloadProgress;

                    if (Application.internetReachability == NetworkReachability.NotReachable)
                    {
                        dl_state = 3;
                        break;
                    }

                    if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
                    {
                        dl_state = 3;
                        break;
                    }

                    if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
                    {
                        dl_state = 1;
                    }

                    if (webRequest.isNetworkError || webRequest.isHttpError)
                    {
                        Debug.LogError(webRequest.error);
                        dl_state = 3;
                        break;
                    }
                    yield return null;
                }
            }
            
            if (webRequest.isDone)
            {
                dl_progress = 1;
                Debug.Log("webRequest.isDone !!");

                // 写入后等待1秒开始校验
                yield return new WaitForSeconds(1f);

                Debug.Log("开始计算MD5...");
                string apkmd5 = MD5(path);
                Debug.Log("计算后的MD5 : " + apkmd5);
                Debug.Log("网站上的MD5 : " + md5);

                if (apkmd5 == md5)
                {
                    Debug.Log( "校验成功" );
                    // Renaming only after a hash match keeps an unverified file away from
                    // exe_path. Setting state to 0 lets the next CheckUdate find the package and
                    // show the install box.
                    File.Move(dl_path,exe_path);
                    dl_state = 2;

                    //等待弹出安装界面
                    state = 0;
                }
                else
                {
                    Debug.Log("校验失败");
                    if(!string.IsNullOrEmpty(dl_path))
                    {
                        if(File.Exists(dl_path))
                        {
                            Debug.Log("清理临时文件:" + dl_path);
                            File.Delete(dl_path);
                        }
                    }

                    dl_state = 4;
                }
            }
            else
            {
                Debug.Log("中途下载失败,已下载 : " + dl_progress);
            }
        }
    }

    IEnumerator ShowInstallBox()
    {
        yield return new WaitForSeconds(3f);
        MessageBox.Style showStyle = MessageBox.Style.OKAndClose;
        // An updateClient value of "0" lets the user close the box; any other value offers only
        // OK.
        if(GameParam.updateClient == "0")
        {
            showStyle = MessageBox.Style.OKAndClose;
        }
        else
        {
            showStyle = MessageBox.Style.OK;
        }
        MessageBox.Show(new MessageBoxParam0()
        {
            boxUnit = 4, // 版本更新框: BoxUnits 0 消息 1 筛查 2 激活 3 协议
            onCloseClick = null,
            style = showStyle,
            lavel = MessageBox.MessageLavel.None,
            msg = h_base_config[Loading.updateInfo_windows].ToString(),
            onOKClick = InstallPC
        });
    }

    public static string MD5(string filepath)
    {
        // Returns the digest as 32 uppercase hex characters, or an empty string when the file is
        // missing. The comparison with the config hash is case-sensitive, so the config must store
        // uppercase hex.
        if (!File.Exists(filepath)) return "";
        FileStream file = new FileStream(filepath, FileMode.Open, FileAccess.Read, FileShare.Read);
        
        // Hashes the file in 50 MB chunks. A 120 MB file passes 50 MB and 50 MB through
        // TransformBlock, then a final 20 MB to TransformFinalBlock.
        int bufferSize = 50 * 1024 * 1024;
        byte[] buffer = new byte[bufferSize];
        
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        md5.Initialize();
        long offset = 0;
        while (offset < file.Length)
        {
            //计算文件的读取位置
            //文件分块的大小
            long readSize = bufferSize;
            //当文件大小不够分块大小时,分块大小设置为文件大小
            if (offset + readSize > file.Length)
            {
                readSize = file.Length - offset;
            }
            //开始读取
            file.Read(buffer, 0, Convert.ToInt32(readSize));
            //判断是否为最后的读取内容
            if (offset + readSize < file.Length)
            {
                //部分读取
                md5.TransformBlock(buffer, 0, Convert.ToInt32(readSize), buffer, 0);
            }
            else
            {
                //最后读取
                md5.TransformFinalBlock(buffer, 0, Convert.ToInt32(readSize));
            }
            //增加偏移量
            offset += bufferSize;
        }
        if (offset >= file.Length)
        {
            file.Close();
            byte[] t = md5.Hash;
            md5.Clear();
            StringBuilder sb = new StringBuilder(32);
            for (int i = 0; i < t.Length; i++)
                sb.Append(t[i].ToString("X2"));
            return sb.ToString();
        }
        else
        {
            file.Close();
            return null;
        }
        
        
    }

    public void InstallPC()
    {


        //获取本地系统权限
        string cmdStr = "icacls \"" + Application.persistentDataPath + "/downloads/\" /setintegritylevel H" + " &exit";

        Process proc = new Process();
        ProcessStartInfo si_cmd = new ProcessStartInfo();
        si_cmd.FileName = "cmd.exe";
        si_cmd.Arguments = "/c " + cmdStr;
        si_cmd.Verb = "runas";//管理员权限
        si_cmd.UseShellExecute = true;
        si_cmd.RedirectStandardInput = false;
        si_cmd.RedirectStandardOutput = false;
        si_cmd.RedirectStandardError = false;
        si_cmd.CreateNoWindow = false;
        //指定命令行的工作目录
        si_cmd.WorkingDirectory = Application.persistentDataPath + "/downloads/";
        proc.StartInfo = si_cmd;
        proc.Start();

        proc.WaitForExit();
        proc.Close();

        Process pc = new Process();
        
        si_cmd = new ProcessStartInfo();
        si_cmd.FileName = exe_path;
        si_cmd.RedirectStandardInput = false;
        si_cmd.RedirectStandardOutput = false;
        si_cmd.RedirectStandardError = false;
        // Verb "runas" only takes effect with UseShellExecute set to true; the installer starts
        // elevated and the app quits without waiting for it.
        si_cmd.UseShellExecute = true;

        si_cmd.Verb = "runas";//管理员权限

        //指定命令行的工作目录
        si_cmd.WorkingDirectory = Application.persistentDataPath + "/downloads/";

        pc.StartInfo = si_cmd;
        pc.Start();

        Application.Quit();

        Debug.Log("Application.Quit() !!!");
    }

    public void InstallAndroid()
    {
        AndroidJavaObject jo = new AndroidJavaObject("com.bvtek.a03.T");
        // Passes exe_path to the Android-side InstallAPK method.
        jo.Call<string>("InstallAPK", exe_path);
    }

    void Clean()
    {
        CleanAll();
    }

    /// <summary>
    /// Deletes every file in downloads except the one at exe_path. Setting's reset also calls this,
    /// using whatever exe_path was last set; if exe_path is still null, every file is removed.
    /// </summary>
    public static void CleanAll()
    {
        if (!Directory.Exists(Application.persistentDataPath + "/downloads/"))
            return;

        string[] files = Directory.GetFiles(Application.persistentDataPath + "/downloads/");
        foreach (var item in files)
        {
            if (item != exe_path)
            {
                File.Delete(item);
                Debug.Log("已清理文件 : " + item);
            }
        }
    }
}
