using System.Collections.Generic;
using UnityEngine;

namespace PushBox
{
    /// <summary>
    /// 推箱子：按关卡数据摆放单位，方向键移动角色推箱子，Z 键撤销一步；箱子全部在目标上即过关
    /// </summary>
    public class PushBoxGame : MonoBehaviour
    {
        public static PushBoxGame Ins;

        /// <summary>
        /// Indexed by (int)vo.type, so the array order must match the numeric values of EUnitType.
        /// </summary>
        [Header("单位预制体，按 EUnitType 的顺序")]
        public UnitBase[] unitPrefabs;
        public Transform mapRoot;

        private UnitBase _role;
        private List<UnitBase> _boxes = new List<UnitBase>();
        private List<UnitBase> _targets = new List<UnitBase>();
        private HashSet<Vector2> _blocks = new HashSet<Vector2>();
        private bool _isPlaying;

        void Awake()
        {
            Ins = this;
        }

        /// <summary>
        /// 开始 DataConfig.Ins.CurLevel 关
        /// </summary>
        public void StartGame()
        {
            // Destroy takes effect at the end of the frame, so the old units stay under mapRoot
            // until then.
            for (int i = mapRoot.childCount - 1; i >= 0; i--)
            {
                Destroy(mapRoot.GetChild(i).gameObject);
            }
            _boxes.Clear();
            _targets.Clear();
            _blocks.Clear();
            // Cleared so Undo cannot restore positions from the previous level.
            DataConfig.Ins.recordStack.Clear();

            Vector2 size = Vector2.zero;
            foreach (AUnitVO vo in LoadLevel(DataConfig.Ins.CurLevel))
            {
                UnitBase unit = Instantiate(unitPrefabs[(int)vo.type], mapRoot);
                unit.SetTile(vo.x, vo.y);
                // Grid size in tiles. For 7 columns and 5 rows, size is (7, 5), and with TILE_SIZE
                // 1 the map is shifted by (-3, -2) so the middle tile sits at the origin.
                size = Vector2.Max(size, new Vector2(vo.x + 1, vo.y + 1));
                switch (vo.type)
                {
                    // Only one role is kept; if a level has several, the last one read wins.
                    case EUnitType.ROLE: _role = unit; break;
                    // Walls are kept only as tiles; their units are not tracked after placement.
                    case EUnitType.BLOCK: _blocks.Add(unit.Tile); break;
                    case EUnitType.BOX: _boxes.Add(unit); break;
                    case EUnitType.TARGET: _targets.Add(unit); break;
                }
            }
            // 地图居中
            mapRoot.localPosition = -(Vector3)(size - Vector2.one) * Define.TILE_SIZE / 2;
            _isPlaying = true;
        }

        /// <summary>
        /// 关卡文本：# 障碍物，@ 角色，$ 箱子，. 目标，* 目标上的箱子，+ 目标上的角色；第一行在最上面
        /// </summary>
        List<AUnitVO> LoadLevel(int level)
        {
            // Carriage returns are stripped and trailing newlines trimmed, so a final blank line
            // does not add an empty row and shift every y by one.
            string[] rows = Resources.Load<TextAsset>("Sokoban/Level" + level).text.Replace("\r", "").TrimEnd('\n').Split('\n');
            List<AUnitVO> units = new List<AUnitVO>();
            for (int r = 0; r < rows.Length; r++)
            {
                // Flipped so the first text row is the top. With 5 rows, row 0 gets y = 4.
                ushort y = (ushort)(rows.Length - 1 - r);
                for (ushort x = 0; x < rows[r].Length; x++)
                {
                    char c = rows[r][x];
                    // '*' and '+' each produce two units on one tile: a target plus a box or the
                    // role.
                    if (c == '.' || c == '*' || c == '+') units.Add(new AUnitVO { type = EUnitType.TARGET, x = x, y = y });
                    if (c == '#') units.Add(new AUnitVO { type = EUnitType.BLOCK, x = x, y = y });
                    if (c == '$' || c == '*') units.Add(new AUnitVO { type = EUnitType.BOX, x = x, y = y });
                    if (c == '@' || c == '+') units.Add(new AUnitVO { type = EUnitType.ROLE, x = x, y = y });
                }
            }
            return units;
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.UpArrow)) Move(EDir.UP);
            if (Input.GetKeyDown(KeyCode.DownArrow)) Move(EDir.DOWN);
            if (Input.GetKeyDown(KeyCode.LeftArrow)) Move(EDir.LEFT);
            if (Input.GetKeyDown(KeyCode.RightArrow)) Move(EDir.RIGHT);
            if (Input.GetKeyDown(KeyCode.Z)) Undo();
        }

        /// <summary>
        /// 角色走一步；前面是箱子且箱子后面空着就推动它
        /// </summary>
        public void Move(EDir dir)
        {
            if (!_isPlaying) return;
            Vector2 step = dir == EDir.UP ? Vector2.up : dir == EDir.DOWN ? Vector2.down : dir == EDir.LEFT ? Vector2.left : Vector2.right;
            Vector2 roleTile = _role.Tile;
            Vector2 next = roleTile + step;
            // A blocked move pushes no record, so Undo only ever sees real moves.
            if (_blocks.Contains(next)) return;
            int boxIdx = _boxes.FindIndex(b => (Vector2)b.Tile == next);
            if (boxIdx >= 0)
            {
                Vector2 boxNext = next + step;
                // A box cannot be pushed into a wall or into another box; only one box moves per
                // step.
                if (_blocks.Contains(boxNext) || _boxes.Exists(b => (Vector2)b.Tile == boxNext)) return;
                _boxes[boxIdx].SetTile((ushort)boxNext.x, (ushort)boxNext.y);
            }
            // boxIdx is an index into _boxes, or -1 when nothing was pushed, so _boxes must keep
            // its order for the whole level.
            DataConfig.Ins.recordStack.Push(new RecordVO(roleTile, next, dir, boxIdx));
            _role.SetTile((ushort)next.x, (ushort)next.y);

            // A level with no targets counts as won on the first move, because TrueForAll is true
            // for an empty list.
            if (_targets.TrueForAll(t => _boxes.Exists(b => b.Tile == t.Tile)))
            {
                _isPlaying = false;
                SokobanUIManager.Ins.GameOver(true);
            }
        }

        /// <summary>
        /// 撤销上一步（boxIdx 为 -1 时没有推箱子）
        /// </summary>
        public void Undo()
        {
            // After a win _isPlaying is false, so the last move cannot be undone.
            if (!_isPlaying || DataConfig.Ins.recordStack.Count == 0) return;
            RecordVO record = DataConfig.Ins.recordStack.Pop();
            _role.SetTile((ushort)record.roleTile.x, (ushort)record.roleTile.y);
            if (record.boxIdx >= 0)
            {
                _boxes[record.boxIdx].SetTile((ushort)record.boxTile.x, (ushort)record.boxTile.y);
            }
        }
    }
}
