/*
 * Moves a projectile along its own up axis each frame and destroys it once its screen position
 * lies more than bianJieJuLi pixels beyond any screen edge, or when it touches something that is
 * not a pickup, its shooter, a same-named bullet or any other bullet.
 */
using UnityEngine;

public class ZFJBullet : MonoBehaviour
{
    public float speed = 10f;
    public bool isPlayer;
    public string playerName;

    // Update is called once per frame
    void Update()
    {
        transform.Translate(Vector3.up * speed * Time.deltaTime);
        Vector3 targetPos = BVController.CurrentCamera.WorldToScreenPoint(transform.position);
        if (targetPos.x < -bianJieJuLi || targetPos.x > Screen.width + bianJieJuLi ||
           targetPos.y < -bianJieJuLi || targetPos.y > Screen.height + bianJieJuLi)
        {
            Destroy(gameObject);
        }
    }

    public float bianJieJuLi = 100f;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (ZFJManager.Ins.daoJuNames.Contains(collision.gameObject.name))
            return;
        if (!collision.name.Equals(playerName) && !collision.name.Equals(name) && !collision.name.Contains("Bullet"))
        {
            Destroy(gameObject);
        }
    }
}
