/*
 * Drives one spawned ball. Init gives it a random material, a size within 0.1 of the player's
 * current size and a vivid random tint. FixedUpdate then moves it toward its target point arm
 * until it arrives, and there it destroys itself. EnemyController sets arm and calls Init right
 * after instantiating it.
 */
namespace DaQiuChiXiaoQIu
{
    using UnityEngine;

    /// <summary>
    /// 敌人控制器，包括位置，大小
    /// </summary>
    public class Enemy : MonoBehaviour
    {
        //public
        public float size;

        public Vector3 arm;

        public Material[] mlist;

        /// <summary>
        /// 初始化大小
        /// </summary>
        public void Init()
        {
            int index = UnityEngine.Random.Range(0, mlist.Length);
            transform.Find("Sphere").GetComponent<MeshRenderer>().material = mlist[index];
            // Size is drawn from [current - 0.1, current + 0.1], so at the starting 0.15 it falls
            // between 0.05 and 0.25, and about half the enemies are no larger than the player.
            size = UnityEngine.Random.Range(MainAction.Instance.playerCurrentSize - 0.1f, MainAction.Instance.playerCurrentSize + 0.1f);
            // Each channel is either near full (0.8 to 1) or near zero (0 to 0.2) with even odds,
            // so tints lean toward strong colours rather than greys.
            float r = UnityEngine.Random.Range(0, 2) > 0 ? UnityEngine.Random.Range(0.8f, 1) : UnityEngine.Random.Range(0, 0.2f);
            float g = UnityEngine.Random.Range(0, 2) > 0 ? UnityEngine.Random.Range(0.8f, 1) : UnityEngine.Random.Range(0, 0.2f);
            float b = UnityEngine.Random.Range(0, 2) > 0 ? UnityEngine.Random.Range(0.8f, 1) : UnityEngine.Random.Range(0, 0.2f);
            var color = new Color(r, g, b, 1);
            this.transform.localScale = Vector3.one * size;
            transform.GetChild(0).GetComponent<SpriteRenderer>().color = color;
        }

        private void FixedUpdate()
        {
            // Once the game is over, balls freeze where they are and are no longer destroyed.
            if (MainAction.Instance.isOver) return;

            // MoveTowards never overshoots, so every ball ends within 0.05 of arm and is removed;
            // the step is deltaTime * 6 * speed, e.g. 0.02 * 6 * 0.4 = 0.048 units.
            if (Vector3.Distance(this.transform.localPosition, arm) > 0.05f)
            {
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, arm, Time.deltaTime * 6 * MainAction.Instance.speed);
            }
            else
            {
                Destroy(this.gameObject);
            }
        }
    }
}
