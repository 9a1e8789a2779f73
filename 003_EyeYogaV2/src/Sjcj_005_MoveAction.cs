using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Moves a spawned wall left at speed units per second until it touches a DestroyBox.
/// </summary>
public class Sjcj_005_MoveAction : MonoBehaviour
{
    public float speed = 2;


    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        this.transform.Translate(Vector3.left * Time.deltaTime * speed);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.name.Contains("DestroyBox"))
        {
            Destroy(this.gameObject);
        }
    }
}
