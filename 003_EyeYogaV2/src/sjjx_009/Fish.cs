/*
 * Moves a spawned fish horizontally in world space while isFishing is set, and destroys it as soon
 * as Main reports that no round is running.
 */
using UnityEngine;

namespace sjjx_009
{
    public class Fish : MonoBehaviour
    {
        /// <summary>
        /// 0 从左往右
        /// 1 从右往左
        /// </summary>
        public int moveType = -1;
        public bool isFishing;
        public int score = -1;
        int fishType = -1;
        public int FishType {
            get { return fishType; }
            set {
                // Valid types are 0 to 4; any other value logs an error and keeps the previous
                // type, which starts at -1.
                if (value > -1 && value < 5)
                {
                    fishType = value;
                }
                else {
                    Debug.LogError("没有这条鱼");
                    return;
                }
            }
        }

        /// <summary>
        /// Starts at -1 and is set by BornPrefab to between 100 and 200.
        /// </summary>
        public float moveSpeed = -1;

        private void Update()
        {
            if (isFishing)
            {
                if (moveType == 0)
                {
                    // World space keeps the direction fixed no matter how the fish has been
                    // rotated.
                    this.transform.Translate(
                                Vector3.right * moveSpeed * Time.deltaTime,
                                Space.World
                            );
                }
                else
                {
                    this.transform.Translate(
                                Vector3.left * moveSpeed * Time.deltaTime,
                                Space.World
                            );
                }
            }

            // Checked even when isFishing is false, so a fish on the hook is also removed when the
            // round ends.
            if (!Main.ins.isGameStart)
            {
                Destroy(this.gameObject);
            }
        }
    }
}
