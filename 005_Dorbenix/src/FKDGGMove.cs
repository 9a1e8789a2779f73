/*
 * Sweeps an object back and forth along world X between -8 and 8, from StartMove until StopMove;
 * it carries the block before release.
 */
using UnityEngine;

public class FKDGGMove : MonoBehaviour
{
    public float speed = 5f;
    private bool movingRight = true;


    //移动是否允许
    private bool isCanMove = false;

    void Awake()
    {
        isCanMove = false;
        speed = 5;
    }


    //开始移动
    public void StartMove(float speed)
    {
        // Speed is in world units per second, scaled by frame time.
        this.speed = speed;
        isCanMove = true;
    }


    public void StopMove()
    {
        isCanMove = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (!isCanMove)
        {
            return;
        }
        Vector3 position = transform.position;

        float newX = position.x + (movingRight ? speed : -speed) * Time.deltaTime;

        Vector3 newPosition = new Vector3(newX, position.y, position.z);

        transform.position = newPosition;

        // Direction flips only after a bound is crossed, so the object can overshoot ±8 by one
        // frame's step.
        if (newX >= 8)
        {
            movingRight = false;
        }
        else if (newX <= -8)
        {
            movingRight = true;
        }
    }
}
