// Stand-in for DOTween's path data (DG.Tweening.Plugins.Core.PathCore.Path): the waypoints of a path
// tween joined by straight lines and measured, so a position moves along it at an even speed.
using System;
using UnityEngine;

namespace DG.Tweening.Plugins.Core.PathCore
{
    /// <summary>A linear path through waypoints (the first is where the tween starts).</summary>
    public class Path
    {
        private readonly Vector3[] points;
        private readonly float[] lengths;
        private readonly float total;

        internal Path(Vector3[] points)
        {
            this.points = points;
            lengths = new float[Math.Max(0, points.Length - 1)];
            for (int i = 0; i < lengths.Length; i++)
            {
                lengths[i] = Vector3.Distance(points[i], points[i + 1]);
                total += lengths[i];
            }
        }

        /// <summary>From the first waypoint to the last (what an incremental loop adds).</summary>
        internal Vector3 EndToEnd
        {
            get { return points.Length == 0 ? Vector3.zero : points[points.Length - 1] - points[0]; }
        }

        /// <summary>The point at a share (0 to 1) of the path's length.</summary>
        internal Vector3 PointAt(float share)
        {
            if (points.Length == 0) return Vector3.zero;
            if (points.Length == 1 || total <= 0f) return share <= 0f ? points[0] : points[points.Length - 1];
            float d = share * total;
            if (d <= 0f) return Vector3.LerpUnclamped(points[0], points[1], d / Math.Max(lengths[0], 1e-6f));
            for (int i = 0; i < lengths.Length; i++)
            {
                if (d <= lengths[i] || i == lengths.Length - 1)
                {
                    float k = lengths[i] > 0f ? d / lengths[i] : 1f;
                    return Vector3.LerpUnclamped(points[i], points[i + 1], k);
                }
                d -= lengths[i];
            }
            return points[points.Length - 1];
        }
    }
}
