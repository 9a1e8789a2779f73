/*
 * Drives one cannon shot. Start sends it along its own up axis at speed, sets its volume from the
 * saved sound setting, adds a stereo component and schedules removal after two seconds. Touching a
 * BallSprite scores a hit: it adds score, hides the ball, spawns a one-second explosion and asks
 * the main controller whether the level is cleared. A shot that expires without a hit lowers the
 * alpha level instead.
 */
using UnityEngine;

public class Tss_001_BulletAction : MonoBehaviour {

    public Rigidbody2D rig;

    [SerializeField]
    private float speed = 5.0f;

    public GameObject exploder_prefab;

    private bool isBreakEgg;

    // Use this for initialization
    void Start () {
        rig = GetComponent<Rigidbody2D>();
        rig.velocity = transform.up * speed;
        this.GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_Sound", "0"));
        isBreakEgg = false;
        // DesGo runs after two seconds in every case, so a bullet that hit is removed too;
        // isBreakEgg only decides whether the alpha drops.
        Invoke("DesGo",2f);
        this.gameObject.AddComponent<JALLERO.Stero.Stero2D>();
        this.gameObject.GetComponent<JALLERO.Stero.Stero2D>().steroSide = JALLERO.Stero.SteroSide.LeftAndRight;
    }

    private void DesGo()
    {
        if (!isBreakEgg)
        {
            AlphaManager.Down();
        }

        Destroy(this.gameObject);
    }

    // Update is called once per frame
    void Update () {
		
	}
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.name.Contains("BallSprite"))
        {
            print("击中彩蛋");
            isBreakEgg = true;
            GameObject.Find("MainController").GetComponent<Tss_001_MainControl>().AddScore();
            // The ball is hidden before CheckNextGame runs, so that check already excludes it.
            collision.gameObject.SetActive(false);
             GameObject exploder = Instantiate(exploder_prefab);
           
            exploder.GetComponent<AudioSource>().volume = float.Parse(Edata.GetData("Sound_Sound", "0"));
            exploder.transform.position = collision.transform.position;
            Destroy(exploder,1f);
            
           
            GameObject.Find("MainController").GetComponent<Tss_001_MainControl>().CheckNextGame();

        }
    }
}
