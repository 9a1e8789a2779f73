/*
 * Spawns balloon prefabs at random intervals inside LimitBox. Start turns the box into per-axis
 * bounds. When the cooldown expires, Update picks a random prefab, position, scale, upward impulse
 * and facing. It then parents the balloon under main, sets its stereo side and destroys it after
 * 25 seconds.
 */
using UnityEngine;

public class Tss_003_CreatQipao : MonoBehaviour {

    [Tooltip("The prefabs that can be thrown")]
    public GameObject[] QiqiuPrefabs;
    [Tooltip("The minimum delay between throws in seconds")]
    public float DelayMin = 0.5f;
    [Tooltip("The maximum delay between throws in seconds")]
    public float DelayMax = 2;

    [Tooltip("定义气泡产生的范围")]
    public GameObject LimitBox;

    [Tooltip("定义最小缩放比例")]
    public float ScaleMin = 0.8f;
    [Tooltip("定义最大缩放比例")]
    public float ScaleMax = 1f;

    [Tooltip("定义最小速率比例")]
    public float SpeedMin = 0.4f;
    [Tooltip("定义最大速率比例")]
    public float SpeedMax = 0.8f;

    public AlphaManager alpha;

    [SerializeField]
    private float cooldown;

    private float min_x;
    private float max_x;

    private float min_y;
    private float max_y;

    private float min_z;
    private float max_z;


    // Use this for initialization
    void Start () {
        // localScale is taken as the box size centered on its position: position x 2 with scale x
        // 4 gives x from 0 to 4.
        min_x = LimitBox.transform.position.x- LimitBox.transform.localScale.x/2;
        max_x = LimitBox.transform.position.x + LimitBox.transform.localScale.x/2 ;

        min_y = LimitBox.transform.position.y - LimitBox.transform.localScale.y/2;
        max_y = LimitBox.transform.position.y + LimitBox.transform.localScale.y/2 ;

        min_z = LimitBox.transform.position.z - LimitBox.transform.localScale.z/2;
        max_z = LimitBox.transform.position.z + LimitBox.transform.localScale.z/2;
    }

    // Update is called once per frame
    void Update()
    {
        //			For more randomization the cooldown could be unscaled (effects when timeScale ~= 0)
        cooldown -= Time.deltaTime;
        if (cooldown <= 0)
        {
            // The next delay is drawn before the prefab check, so an empty list still keeps the
            // timer cycling.
            cooldown = Random.Range(DelayMin, DelayMax);

            if (QiqiuPrefabs == null || QiqiuPrefabs.Length == 0)
                return;

            // Integer Random.Range excludes its maximum, so index covers every prefab.
            int index = Random.Range(0, QiqiuPrefabs.Length);
            float scale = Random.Range(ScaleMin, ScaleMax);
            float force = Random.Range(SpeedMin, SpeedMax);
            Vector3 randomPosInBox = new Vector3(Random.Range(min_x, max_x), Random.Range(min_y, max_y), Random.Range(min_z, max_z));
            // Gives 0 or 1, so about half the balloons are turned 180 degrees about y.
            int temp = Random.Range(0, 2);
           

            GameObject go = Instantiate(QiqiuPrefabs[index]);
            
            // Requires a scene object named main.
            go.transform.SetParent(GameObject.Find("main").transform);

                // The prefab must carry a Stero2D component for this assignment to work.
                go.GetComponent<JALLERO.Stero.Stero2D>().steroSide = JALLERO.Stero.SteroSide.LeftXRightY;

            var rb = go.GetComponent<Rigidbody2D>();


            go.transform.position =  randomPosInBox;
            // Multiplies the prefab's own scale, by 0.8 to 1 with the defaults.
            go.transform.localScale = go.transform.localScale * scale;

            if (temp == 1)
            {
                go.transform.localRotation = Quaternion.Euler(0f,-180f,0f);
            }
            else
            {
                go.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
            }
            

            if (rb != null)
            {
                // As an impulse, the upward speed gained is the force divided by the body's mass.
                rb.AddForce(Vector2.up * force, ForceMode2D.Impulse);
            }

            if (go != null)
            {
              // Each balloon is removed 25 seconds after it spawns, whether or not it was hit.
              Destroy(go, 25);
            }
        }
    }
}
