/*
 * Moves the ball. Init gives the Rigidbody a velocity with a random heading whose length is
 * MainAction's ballSpeed. Each collision plays the hit sound and adds random jitter when either
 * axis of the velocity is small. A hit on playerSide or rivalSide is reported to MainAction as a
 * goal.
 */
using UnityEngine;

namespace FootBall
{
    public class FootBall : MonoBehaviour
    {
        private float minVelocity = 0.3f;
        private float randomFactor = 0.3f;
        public Vector3 velocity;
        private Rigidbody rb;

        //获取坐标x
        public float BallVecX()
        {
            return transform.position.x;
        }

        //初始化
        public void Init()
        {
            rb = GetComponent<Rigidbody>();
            // Both the x and z parts are positive before normalizing, so the ball always starts
            // heading toward positive x and z. Its length equals ballSpeed, which is 3 on the
            // first ball.
            velocity = new Vector3(Random.Range(0.5f, 1), 0, Random.Range(1, 2)).normalized * MainAction.Instance.ballSpeed;
            rb.velocity = velocity;
        }

        private void OnCollisionEnter(Collision col)
        {
            //碰撞播放声音
            MainAction.Instance.PlayAudioClip(MainAction.Instance.colClip);
            // The jitter works on the post-bounce velocity, so a ball stuck moving almost straight
            // along one axis gets pushed off that line.
            Vector3 v = rb.velocity;

            // 如果水平方向或垂直方向的速度绝对值小于最小速度阈值
            if (Mathf.Abs(v.x) < minVelocity || Mathf.Abs(v.z) < minVelocity)
            {
                // 添加随机力以增加速度
                v.x += Random.Range(-randomFactor, randomFactor);
                v.z += Random.Range(-randomFactor, randomFactor);

                // 更新刚体速度
                rb.velocity = v;
            }

            // Both Win and Lost destroy this ball through MainAction.ball, so a goal ends this
            // ball's life.
            if (col.gameObject.name == "playerSide")
            {
                MainAction.Instance.Win();
            }
            else if (col.gameObject.name == "rivalSide")
            {
                MainAction.Instance.Lost();
            }
        }
    }
}
