/*
 * Serializable data shapes for saved levels: a list of maps, each with a level number and that
 * level's lines as pairs of Pointer ids. The Serializable attribute lets Unity serializers such as
 * JsonUtility include these classes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dorbenix.DuiTuLianXian
{
    [System.Serializable]
    public class MapsData
    {
        public List<MapData> mapDatas = new List<MapData>();
    }

    [System.Serializable]
    public class MapData
    {
        public int Level;
        public List<LineData> lineDatas = new List<LineData>();
    }

    [System.Serializable]
    public class LineData
    {
        public int startPointerId;
        public int endPointerId;
    }
}
