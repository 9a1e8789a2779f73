/*
 * Base behavior for grid units: caches the sprite of the first child, places the unit from integer
 * tile coordinates, and exposes its height for draw-order sorting.
 */
using UnityEngine;


namespace PushBox
{
    public enum EUnitType
    {
        ROLE,    //角色
        BLOCK,   //障碍物
        BOX,     //箱子
        TARGET,  //目标
    }

    public class UnitBase : MonoBehaviour
    {


        [Header("单位的类型")]
        [SerializeField]
        private EUnitType _unitType;

        private SpriteRenderer _sr;         // spriteRenderer 渲染组件

        protected Vector3 _tile;            //单位当前所在的坐标
        public EUnitType UnitType
        {
            get { return _unitType; }
        }

        public Vector3 Tile
        {
            get { return _tile; }
        }


        /// <summary>
        /// Requires a first child with a SpriteRenderer, and overrides should call this base so
        /// that _sr is set. Targets move to the Ground sorting layer.
        /// </summary>
        protected virtual void Awake()
        {
            // 先获取到第一个子对象的spriterenderer
            _sr = transform.GetChild(0).GetComponent<SpriteRenderer>();
            if (_unitType == EUnitType.TARGET)
            {
                _sr.sortingLayerName = "Ground";
            }
        }


        /// <summary>
        /// 设置格子的位置
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public virtual void SetTile(ushort x, ushort y)
        {
            // Tile (x, y) lands at local position (x, y, 0) times Define.TILE_SIZE; for example,
            // tile (2, 3) sits 2 and 3 tile widths from the parent origin.
            _tile = new Vector3(x, y);
            transform.localPosition = _tile * Define.TILE_SIZE;
        }


        /// <summary>
        /// 获取层级排序值
        /// </summary>
        public float GetSortValue()
        {
            // Returns local y as a float, while SetSortValue takes an int order, so callers must
            // convert.
            return transform.localPosition.y;
        }


        /// <summary>
        /// 设置层级排序值
        /// </summary>
        /// <param name="v"></param>
        public void SetSortValue(int v)
        {
            _sr.sortingOrder = v;
        }
    }
}
