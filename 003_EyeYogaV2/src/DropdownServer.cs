/*
 * Builds the server dropdown from the bundled Server.json array, where each entry's name becomes
 * an option and its url goes into Setting.Servers in the same order, so a dropdown index also
 * selects a URL. The saved "ServerIndex" choice is then restored. Each change sets the current URL
 * and saves the index.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;

public class DropdownServer : MonoBehaviour
{
    Dropdown dropdownServer;
    void Start()
    {
        dropdownServer = this.GetComponent<Dropdown>();
        dropdownServer.captionText.text = dropdownServer.captionText.text;
        ArrayList arrayList = JSON.jsonDecode(BundleUnit.LoadBundle<TextAsset>("Assets/Res/Txt/Server.json").text) as ArrayList;

        dropdownServer.options.Clear();
        // Both lists are cleared together so that option i and Setting.Servers[i] always describe
        // the same server.
        Setting.Servers.Clear();
        foreach (var item in arrayList)
        {
            Hashtable tab = item as Hashtable;
            string name = tab["name"] as string;
            string url = tab["url"] as string;

            Dropdown.OptionData data = new Dropdown.OptionData();
            data.text = name;
            dropdownServer.options.Add(data);

            Setting.Servers.Add(url);
        }

        //读取上次选择的服务器
        string index = Edata.GetData("ServerIndex", "0");
        int savedIndex = int.Parse(index);
        // A saved index past the end, left over from a longer server list, falls back to the first
        // server. A non-numeric saved value makes int.Parse throw.
        if (savedIndex >= Setting.Servers.Count)
            savedIndex = 0;
        Setting.CurrentServerURL = Setting.Servers[savedIndex];
        dropdownServer.value = savedIndex;
    }

    public void OnServerSettingChange()
    {
        Setting.CurrentServerURL = Setting.Servers[dropdownServer.value];
        Edata.SetData("ServerIndex", dropdownServer.value.ToString());
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
