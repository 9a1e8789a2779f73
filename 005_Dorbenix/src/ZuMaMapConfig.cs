/*
 * Holds the path as a list of points and maps a progress value to a position by linear
 * interpolation. For example, 2.25 lies a quarter of the way from point 2 to point 3.
 */
using System.Collections.Generic;
using UnityEngine;


    public class ZuMaMapConfig : ScriptableObject
    {


        public List<Vector3> pathPointList=new List<Vector3>();

        public Vector3 GetPosition(float progress)
        {
            int idx = Mathf.FloorToInt(progress);
            return Vector3.Lerp(pathPointList[idx], pathPointList[idx + 1], progress - idx);
        }

        public void InitMapConfig()
        {
            EndPoint = pathPointList.Count - 2;
        }

        public float EndPoint { get; private set; }
    }
