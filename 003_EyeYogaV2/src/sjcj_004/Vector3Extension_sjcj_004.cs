/*
 * Rounds a Vector3's x and y to whole numbers and drops z; halves round to even, so (2.5, 3.5, 9)
 * gives (2, 4).
 */
using UnityEngine;

namespace sjcj_004 {
    public static class Vector3Extension_sjcj_004
    {
        public static Vector2 Round(this Vector3 v)
        {
            int x = Mathf.RoundToInt(v.x);
            int y = Mathf.RoundToInt(v.y);
            return new Vector2(x, y);
        }
    }
}
