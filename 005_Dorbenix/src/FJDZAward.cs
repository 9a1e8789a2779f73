/*
 * Drifts a pickup down the screen at speed units per second and destroys it once it is below y
 * -4.5.
 */
using UnityEngine;

public class FJDZAward : MonoBehaviour
{

    public int type;
    public float speed = 1.5f;
    void Update()
    {
        transform.Translate(Vector3.down * Time.deltaTime * speed);
        if (transform.position.y <= -4.5f)
        {
            Destroy(gameObject);
        }
    }
}
