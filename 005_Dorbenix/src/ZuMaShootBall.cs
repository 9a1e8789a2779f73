/*
 * A fired ball. Init sets its type and sprite and places it at a launch transform. Move advances
 * it along its up axis at 10 units per second. It counts as out of bounds beyond ±10 in x or ±6 in
 * y.
 */
using UnityEngine;

public class ZuMaShootBall : MonoBehaviour
{
    public ZuMaBallType zuMaBallType;
    public void Init(ZuMaBallType type, Sprite sp, Transform tran)
    {
        zuMaBallType = type;
        GetComponent<SpriteRenderer>().sprite = sp;
        transform.localPosition = tran.position;
        transform.rotation = tran.rotation;
        gameObject.SetActive(true);
    }

    public void Move()
    {
        transform.localPosition += transform.up * Time.deltaTime * 10f;
    }

    //判断是否出界
    public bool IsOutOfBounds()
    {
        if (transform.localPosition.x > 10 ||
            transform.localPosition.x < -10 ||
            transform.localPosition.y > 6 ||
            transform.localPosition.y < -6)
        {
            return true;
        }

        return false;
    }

    public bool IsCross(Vector3 targetPos, float dis)
    {
        return Vector3.Distance(transform.position, targetPos) <= dis;
    }


}
