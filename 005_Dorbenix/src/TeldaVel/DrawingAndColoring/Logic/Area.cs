using UnityEngine;
using System.Collections.Generic;

namespace TeldaVel.DrawingAndColoring.Logic
{
    public class Area : MonoBehaviour {

        /// <summary>
        /// Set in Awake, so the last Area to wake wins; the list starts empty, never null.
        /// </summary>
        public static Area Instance;

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// A list of all the shapes belonging to this area
        /// </summary>
        public List<DrawingContents> shapesDrawingContents = new List<DrawingContents>();
    }
}
