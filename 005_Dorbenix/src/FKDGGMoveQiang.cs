/*
 * Slides the stacking platform left and right along world X between -3.4 and 4.4 while the game
 * runs.
 */
using UnityEngine;

public class FKDGGMoveQiang : MonoBehaviour
{
    public float speed = 5f;
    private bool movingRight = true;

    //移动是否允许
    private bool isCanMove = false;

    void Awake()
    {
        isCanMove = false;
        speed = 2f;
    }


    //开始移动
    public void StartDiffMove(float speed)
    {
        this.speed = speed;
        isCanMove = true;
    }

    /// <summary>
    /// Update does not read isCanMove; the zero speed is what holds the platform still until
    /// StartDiffMove sets a new one.
    /// </summary>
    public void ResetPos() {
        speed = 0f;
        isCanMove = false;
    }

    // Update is called once per frame
    void Update()
    {
        // The platform freezes whenever the manager reports game over, whatever its speed.
        if (FDKDDGameManager.Ins.isGameOver) {
            return;
        }

        Vector3 position = transform.position;

        float newX = position.x + (movingRight ? speed : -speed) * Time.deltaTime;

        Vector3 newPosition = new Vector3(newX, position.y, position.z);

        transform.position = newPosition;

        // The bounds are asymmetric, and direction flips only after one is crossed; moving right
        // at 3 per second, the platform turns once x reaches 4.4.
        if (newX >= 4.4f)
        {
            movingRight = false;
        }
        else if (newX <= -3.4f)
        {
            movingRight = true;
        }
    }
}
