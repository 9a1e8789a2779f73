using System.Collections.Generic;
using UnityEngine;

namespace BrickBong
{
    /// <summary>
    /// A row of blocks; a block leaves the list when it is taken or destroyed.
    /// </summary>
    public class BlockGroup : MonoBehaviour
    {
        public List<BlockBase> blockBases = new List<BlockBase>();
    }
}
