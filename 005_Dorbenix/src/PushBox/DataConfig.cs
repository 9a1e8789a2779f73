/*
 * Shared instance, reachable only through Ins because the constructor is private, holding the
 * camera, view size, current level, move records and level count.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace PushBox
{
    public class DataConfig
    {
        public Camera mainCamera;
        public Vector2 cameraSize;

        public int CurLevel;

        private DataConfig()
        { }

        public static DataConfig Ins = new DataConfig();

        public Stack<RecordVO> recordStack = new Stack<RecordVO>();

        public int MaxLevel = 32;
    }
}
