/*
 * Drives one animal that moves straight ahead at the speed set by Walk or Run and sets the
 * matching Animator bool; Die stops its movement, passes its score to BiShouSuManager and starts
 * the die animation, and each instance removes itself 10 seconds after Start.
 */
using UnityEngine;

public class BiShouSuAni : MonoBehaviour
{
    public int score;
    public bool isDie;

    private float speed;

    // Start is called before the first frame update
    void Start()
    {
        isDie = false;
        Destroy(gameObject, 10f);
    }

    public void Walk(float speed)
    {
        this.speed = speed;

        GetComponent<Animator>().SetBool("walk", true);
    }

    public void Run(float speed)
    {
        this.speed = speed;
        GetComponent<Animator>().SetBool("run", true);
    }

    public void Die()
    {
        isDie = true;
        BiShouSuManager.Ins.SetScore(score);
        GetComponent<Animator>().SetBool("die", true);
    }

    // Update is called once per frame
    void Update()
    {
        if (!isDie)
        {
            transform.Translate(Vector3.forward * Time.deltaTime * speed);
        }
    }
}
