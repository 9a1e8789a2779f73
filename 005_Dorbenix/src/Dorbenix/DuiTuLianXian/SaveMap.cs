/*
 * Level-authoring controls: Start wires the load, save, write and clear buttons to LevelManager.
 * The input field supplies the level number for load and save. Saving collects the Line objects
 * below this object into a MapData for that level and hands it to LevelManager.SaveMap.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Dorbenix.DuiTuLianXian
{
    public class SaveMap : MonoBehaviour
    {

        public InputField inputField;
        public Button load;
        public Button save;
        public Button write;
        public Button clear;

        void Start()
        {
            load.onClick.AddListener(OnLoadMap);
            save.onClick.AddListener(OnSaveClick);
            write.onClick.AddListener(OnSaveJson);
            clear.onClick.AddListener(OnClearMap);
        }

        private void OnClearMap()
        {
            LevelManager.Instance.ClearMap();
        }

        private void OnLoadMap()
        {
            // int.Parse throws FormatException on empty or non-numeric input, so the field must
            // hold a number.
            int id = int.Parse(inputField.text);
            MapData md = LevelManager.Instance.GetMapData(id);
            LevelManager.Instance.DrawMap(md);

        }

        private void OnSaveJson()
        {
            LevelManager.Instance.WriteMap();
        }

        private void OnSaveClick()
        {
            int level = int.Parse(inputField.text);
            MapData mapData = new MapData();
            mapData.Level = level;


            List<LineData> datas = new List<LineData>();
            // Only lines under this object's transform are saved, each made by Line.GetData with
            // its smaller id first.
            var lines = this.transform.GetComponentsInChildren<Line>();
            for (int i = 0; i < lines.Length; i++)
            {
                datas.Add(lines[i].GetData());
            }

            mapData.lineDatas = datas;
            LevelManager.Instance.SaveMap(mapData);
        }



        private string GetPath()
        {
            return Application.streamingAssetsPath + "/JsonTest.json";
        }

    }
}
