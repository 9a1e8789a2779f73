/*
 * A falling ball. In Start it gets a downward velocity equal to GameController.instance.speed. On
 * its first trigger contact it scores if its own name contains the other object's name, and counts
 * a miss otherwise. Either way it is hidden and destroyed three seconds later.
 */
namespace FengKuangXuanZhuan
{
    using UnityEngine;

    public class BallController : MonoBehaviour
    {
        private Rigidbody2D rb;

        // Start is called before the first frame update
        private void Start()
        {
            this.rb = GetComponent<Rigidbody2D>();
            this.rb.velocity = Vector2.down * GameController.instance.speed;
        }

        // Update is called once per frame
        private void Update()
        {
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (gameObject.name.Contains(other.gameObject.name))
            {
                GameController.instance.Score();
            }
            else
            {
                GameController.instance.Woring();
            }
            gameObject.SetActive(false);
            Destroy(gameObject, 3);
        }
    }
}
