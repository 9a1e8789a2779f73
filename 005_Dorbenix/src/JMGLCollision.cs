/*
 * Reports the round's result to JMGLManager from the object it sits on: falling below y = -20 or
 * touching an object named PlayerHead counts as a loss, and entering a trigger named GameOver
 * counts as a win. After reporting, the object destroys itself, so it reports only once.
 */
using UnityEngine;

public class JMGLCollision : MonoBehaviour
{
    private void Start()
    {

    }

    private void Update()
    {
        if (transform.position.y < -20)
        {
            //失败了
            JMGLManager.Ins.GameOver(false);
            Destroy(gameObject);
        }
    }

    private void OnCollisionEnter(Collision other)
    {
        // This branch tests the name of the object this script is on, not the name of the object
        // it hit.
        if (name.Equals("PlayerHead"))
        {
            Debug.Log("游戏结束");
            //失败了
            JMGLManager.Ins.GameOver(false);

            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name.Equals("PlayerHead"))
        {
            Debug.Log("游戏结束 false");
            //失败了
            JMGLManager.Ins.GameOver(false);
            Destroy(gameObject);
        }
        else if (other.gameObject.name.Equals("GameOver"))
        {
            Debug.Log("游戏结束 win");
            //胜利
            JMGLManager.Ins.GameOver(true);
            Destroy(gameObject);
        }
    }

    private void OnCollisionExit(Collision other)
    {
    }
}
