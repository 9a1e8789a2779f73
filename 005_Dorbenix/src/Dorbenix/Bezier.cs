/*
 * Evaluates a quadratic Bezier curve, which gives start at t = 0 and end at t = 1; at t = 0.5 the
 * result is 0.25·start + 0.5·center + 0.25·end.
 */
using UnityEngine;

namespace Dorbenix
{
    public class Bezier : MonoBehaviour
    {
        public static Vector2 GetBezierPoint(float t, Vector2 start, Vector2 center, Vector2 end)
        {
            return (1 - t) * (1 - t) * start + 2 * t * (1 - t) * center + t * t * end;
        }
    }
}
