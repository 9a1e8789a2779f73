using System.Collections.Generic;
using UnityEngine;

namespace BrickBong
{
    /// <summary>
    /// Holds the block groups and knows when all blocks are cleared.
    /// </summary>
    public class CtrBlock : MonoBehaviour
    {
        public static CtrBlock instance;

        public List<BlockGroup> blockGroups = new List<BlockGroup>();
        public bool isAllClear;

        private void Awake()
        {
            instance = this;
        }

        public void CheckAllClear()
        {
            this.isAllClear = this.blockGroups.TrueForAll(g => g.blockBases.Count == 0);
        }
    }
}
