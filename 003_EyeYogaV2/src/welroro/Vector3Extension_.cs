using UnityEngine;

namespace welroro
{
    public static class Vector3Extension_
    {
        /// <summary>
        /// 向上取或 向下取 四舍五入
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        public static Vector2 Round(this Vector3 v)
        {
            // Drops z and rounds x and y to the nearest whole number, e.g. (1.6, 2.4, 7) gives (2,
            // 2).
            int x= Mathf.RoundToInt(v.x);
            int y= Mathf.RoundToInt(v.y);
            return new Vector2(x, y);
        }
    }
}
