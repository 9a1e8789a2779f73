/*
 * Moves a UI enemy horizontally at a random speed from a random vertical offset. It mirrors the
 * enemy to face its direction and turns it around when it enters the side trigger colliders.
 */
using UnityEngine;

public class Enemy_frog : MonoBehaviour
{
    /// <summary>
    /// 动作切换
    /// </summary>
    void Start()
    {
        // The integer Random.Range excludes its upper bound, so this yields 0 or 1, giving a
        // one-in-two chance of starting leftward.
        if(Random.Range(0, 2) == 0)
        {
            move_right = false;
        }

        //设置随机速度
        speed = Random.Range(100, 180);

        //生成在框架内
        Vector2 pos = transform.GetComponent<RectTransform>().anchoredPosition;
        // The offset is an integer from -50 to 49 added to the anchored y position.
        transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(pos.x, pos.y + Random.Range(-50, 50));
    }

    // Update is called once per frame
    void Update()
    {
        if (move_right)
        {
            MoveRight();
        }
        else
        {
            MoveLeft();
        }
    }

    void MoveLeft()
    {
        // A 180° turn about Y mirrors the sprite so it faces left; moving in world space keeps the
        // flip from reversing the direction of travel.
        transform.GetComponent<RectTransform>().eulerAngles = new Vector3(0, 180, 0);
        transform.Translate(Vector3.left * Time.deltaTime * speed, Space.World);
    }

    void MoveRight()
    {
        transform.GetComponent<RectTransform>().eulerAngles = new Vector3(0, 0, 0);
        transform.Translate(Vector3.right * Time.deltaTime * speed, Space.World);
    }

    //碰撞触发器事件
    private void OnTriggerEnter2D(Collider2D other)
    {
        // Colliders are matched by name substring, so any collider whose name contains these words
        // turns the enemy around.
        if (other.name.Contains("LeftSideCollider"))
        {
            move_right = true;
        }

        if (other.name.Contains("RightSideCollider"))
        {
            move_right = false;
        }
    }
    public float speed;
    private bool move_right = true;
}
