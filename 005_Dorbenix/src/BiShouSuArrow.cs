/*
 * Moves one arrow up from its rest point and reverses it at a height limit or when it hits a
 * BiShouSuAni, which it then carries back down. When it falls below its start, the arrow resets.
 * StartMove (called by BiShouSuManager on a click) arms movement, the hit handlers flip the sign
 * of speed, and Init frees isMoving so the next shot can start.
 */
using UnityEngine;

/// <summary>
/// Flies straight up, turns back once it climbs to y 2, and resets once it drops below
/// y -3.
/// </summary>
public class BiShouSuArrow : MonoBehaviour
{
    public GameObject[] shengZi;
    public float speed;
    private bool isCanMove;
    public bool isMoving;
    Vector3 fangXiang;
    Transform hitAniTrans;
    void Start()
    {
        Time.timeScale = 1;
        isMoving = false;
        shengZi[0].gameObject.SetActive(true);
        shengZi[1].gameObject.SetActive(false);
    }
    /// <summary>
    /// Update multiplies the fixed up direction by speed, so setting speed to -backSpeed reverses
    /// travel. The return then runs at 16 units per second, against the 8 that Init sets for the
    /// climb.
    /// </summary>
    private float backSpeed = 16;
    public void StartMove()
    {
        isMoving = true;
        isCanMove = true;
        fangXiang = Vector3.up;
        shengZi[0].gameObject.SetActive(true);
        shengZi[1].gameObject.SetActive(false);
    }

    /// <summary>
    /// Resets the arrow and destroys any creature it carried down.
    /// </summary>
    private void Init()
    {
        shengZi[0].gameObject.SetActive(true);
        shengZi[1].gameObject.SetActive(false);
        isMoving = false;
        isCanMove = false;
        speed = 8;
        transform.localPosition = new Vector3(0, -3, -5);
        if (hitAniTrans != null)
            Destroy(hitAniTrans.gameObject);
    }

    void Update()
    {
        // Checked before moving, so the frame that resets the arrow skips the height-limit branch.
        if (transform.position.y < -3)
        {
            Init();
        }
        else if (transform.position.y >= 2)
        {
            speed = -backSpeed;
        }
        if (isCanMove)
        {
            Vector3 temp = fangXiang * Time.deltaTime * speed;

            transform.Translate(temp, Space.World);

            if (hitAniTrans != null)
                hitAniTrans.Translate(Vector3.up * Time.deltaTime * speed);
        }
    }

    //当接触到刚体时
    public void OnTriggerEnter(Collider other)
    {
        Debug.Log("OnTriggerEnter!");
        Debug.Log(other.gameObject.name);
        // Only a rising arrow (speed > 0) can hit, so creatures touched on the way down are
        // ignored.
        if (speed > 0 && other.gameObject.GetComponent<BiShouSuAni>() != null)
        {
            BiShouSuManager.Ins.PlayPiaSound();
            hitAniTrans = other.transform;
            hitAniTrans.GetComponent<BiShouSuAni>().Die();

            // Aligns the creature with the arrow's height so that the Translate in Update moves
            // both down together.
            hitAniTrans.localPosition = new Vector3(hitAniTrans.localPosition.x, transform.localPosition.y, 0);
            speed = -backSpeed;
        }

    }
    public void OnCollisionEnter(Collision collisionInfo)
    {
        Debug.Log("OnCollisionEnter!");
        Debug.Log(collisionInfo.gameObject.name);

        if (speed > 0 && collisionInfo.gameObject.GetComponent<BiShouSuAni>() != null)
        {
            collisionInfo.gameObject.GetComponent<BiShouSuAni>().Die();
            speed = -backSpeed;
        }
    }
}
