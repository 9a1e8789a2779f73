/*
 * Moves a bullet upward and removes it above y 4.3; when it touches a living enemy, it sends that
 * enemy BeHit and destroys itself.
 */
using UnityEngine;

public class FJDZBullet : MonoBehaviour
{
    public float speed = 2f;

    void Update()
    {
        transform.Translate(Vector3.up * speed * Time.deltaTime);
        if (transform.position.y > 4.3f)
        {
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Enemies flagged isDeath are ignored, and the bullet passes through them.
        if (other.tag == "Enemy" && !other.GetComponent<FJDZEnemy>().isDeath)
        {
            other.gameObject.SendMessage("BeHit");
            Destroy(gameObject);
        }
    }
}
