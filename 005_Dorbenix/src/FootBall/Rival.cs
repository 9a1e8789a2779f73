/*
 * Moves the rival each frame toward the ball's x at up to rivalSpeed units per second, keeping its
 * own y and z. It stays still while no ball exists.
 */
using UnityEngine;

namespace FootBall
{
    public class Rival : MonoBehaviour
    {
        Vector3 armVec;
     
        void Update()
        {
            //获取球的坐标
            if (MainAction.Instance.ball != null)
            {
                armVec = new Vector3(MainAction.Instance.ball.BallVecX(), transform.position.y, transform.position.z);
                transform.position = Vector3.MoveTowards(transform.position, armVec, MainAction.Instance.rivalSpeed * Time.deltaTime);
            }
        }
    }
}
