using UnityEngine;

namespace BrickBong
{
    /// <summary>
    /// Base of every block: its health, its group and whether it is destroyed.
    /// </summary>
    public class BlockBase : MonoBehaviour
    {
        public int health;
        public bool isDestory;
        public BlockGroup blockGroup;

        public virtual void Reset()
        {
        }

        public virtual void SetData(int health)
        {
            this.health = health;
            this.isDestory = false;
        }
    }
}
