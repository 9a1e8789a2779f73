using UnityEngine;

/// <summary>
/// 泡泡掉落：以 initialAngle 方向、initialVelocity 速度抛出，受重力下落，低于 lowerLimit 后销毁
/// </summary>
public class PPLFallEffect : MonoBehaviour
{
    public float gravity;
    public float initialAngle;
    public float initialVelocity;
    public float lowerLimit;

    private float _vx;
    private float _vy;

    void Start()
    {
        _vx = initialVelocity * Mathf.Cos(initialAngle * Mathf.Deg2Rad);
        _vy = initialVelocity * Mathf.Sin(initialAngle * Mathf.Deg2Rad);
    }

    void Update()
    {
        _vy -= gravity * Time.deltaTime;
        transform.MoveBy(_vx * Time.deltaTime, _vy * Time.deltaTime, 0);
        if (transform.position.y < lowerLimit)
        {
            Destroy(gameObject);
        }
    }
}
