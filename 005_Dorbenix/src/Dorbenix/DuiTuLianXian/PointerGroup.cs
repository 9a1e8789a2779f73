/*
 * Collects the active Pointer children of one board and numbers them 0, 1, 2… in hierarchy order
 * in Awake. It then works on all their lines at once: DrawMap rebuilds lines from saved MapData,
 * GetResult exports the current lines as id pairs, and ClearMap removes them. Saved ids are array
 * indices, so a saved map matches only while the pointer order under this object stays the same.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Dorbenix.DuiTuLianXian
{
    public class PointerGroup : MonoBehaviour
    {
        [SerializeField]
        private Pointer[] pointers;

        private void Awake()
        {
            // Ids are indices into this array, which GetPointerById and DrawMap index directly; an
            // out-of-range id throws IndexOutOfRangeException.
            pointers = GetComponentsInChildren<Pointer>();
            for (int i = 0, length = pointers.Length; i < length; i++)
            {
                pointers[i].Id = i;
            }
        }

        public Pointer GetPointerById(int id)
        {
            return pointers[id];
        }

        //根据传来的数据来划线
        public void DrawMap(MapData mapData)
        {
            // A null map leaves the board as it is; otherwise old lines are cleared first. Lines
            // made here get endpoints but are not passed to AddLine, so Pointer.IsLink and
            // LevelManager.CommonDo never see them.
            if (mapData == null) { return; }
            ClearMap();
            for (int i = 0; i < mapData.lineDatas.Count; i++)
            {
                var p1 = pointers[mapData.lineDatas[i].startPointerId];
                var p2 = pointers[mapData.lineDatas[i].endPointerId];
                CreateLine(p1, p2);
            }


        }

        //获取结果
        //前两个和是一对 3 4是一对
        public List<int> GetResult()
        {
            List<int> list = new List<int>();
            var lines = GetComponentsInChildren<Line>();
            foreach (var line in lines)
            {
                var data = line.GetData();
                list.Add(data.startPointerId);
                list.Add(data.endPointerId);
            }

            return list;
        }


        //根据游戏地图数据 清楚地图 包括线段和起始点的线段数据

        public void ClearMap()
        {
            // Destroy takes effect at the end of the frame, so GetComponentsInChildren still finds
            // removed lines until then.
            var pointers = GetComponentsInChildren<Pointer>();
            foreach (var p in pointers)
            {
                p.ClearMap();
            }
            var lines = GetComponentsInChildren<Line>();
            foreach (var l in lines)
            {
                Destroy(l.gameObject);
            }
        }

        /// <summary>
        /// 通过起始点和终点创建一条线段  用于拿到存储的配置 来画线段
        /// </summary>

        private Line CreateLine(Pointer start, Pointer end)
        {
            // Built like Pointer.CreateLine, but sized and turned toward end at once; it leaves
            // every Pointer's currentRectTransform alone.
            var lineObj = new GameObject("line_" + start.LinesCount.ToString());
            lineObj.SetActive(false);

            RectTransform rect = lineObj.AddComponent<RectTransform>();  //用于控制目前的这条线的rect

            // 设置中心点在左侧
            rect.pivot = new Vector2(0, 0.5f);
            rect.localScale = Vector3.one;

            // 设置父物体
            rect.SetParent(start.transform);

            // 设置位置
            rect.position = start.transform.position;
            // 根据起始点位置和终点信息创建线段设置线段长度和角度
            // 位置为起始点
            Vector3 dir = end.transform.position - start.transform.position;
            rect.sizeDelta = new Vector2(dir.magnitude, Pointer.LINE_WIDTH);
            var angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
            rect.localRotation = Quaternion.Euler(0, 0, angle);

            var _image = lineObj.AddComponent<Image>();
            _image.color = start.lineColor;
            _image.raycastTarget = false;

            var _line = lineObj.AddComponent<Line>();
            _line.gameObject.SetActive(true);
            _line.SetLineStartAndEnd(start, end);
            return _line;
        }
    }
}
