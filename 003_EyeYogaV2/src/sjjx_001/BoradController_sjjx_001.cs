/*
 * Runs the paddle: each frame it follows the mouse, or the eye tracker's point when that is on,
 * along x within limits that depend on its width, and applies power-ups from falling rewards.
 * OnTriggerEnter only records the pending code r; Update performs it once and sets r to 10,
 * meaning nothing pending. Rewards 1 and 2 widen or narrow the paddle and restart a 10 second
 * timer after which the starting width returns; rewards 3 and 4 spawn two extra balls above the
 * controller's main ball. Update does nothing once the controller reports the game over.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace sjjx_001
{
    public class BoradController_sjjx_001 : MonoBehaviour
    {
        public AudioClip eatClip;
        public AudioClip hitClip;
        public AudioSource bgAudioSource;
        public GameObject regulationText;
        private bool isRegulation = true;
        /// <summary>
        /// Main game controller; its v field is the main ball that extra balls spawn from.
        /// </summary>
        private NewController_sjjx_001 gc;

        public GameObject brickR;
        /// <summary>
        /// Extra balls from rewards 3 and 4, kept so ClearBall can destroy them; entries may
        /// already be gone.
        /// </summary>
        List<GameObject> ball2List = new List<GameObject>();
        private void Awake()
        {
            gc = GameObject.Find("controller").GetComponent<NewController_sjjx_001>();


        }

        private Vector3 v;
        void Start()
        {
            gc = GameObject.Find("controller").GetComponent<NewController_sjjx_001>();
            // Starting scale, restored by case 0 of the power-up switch.
            v = transform.localScale;
            bgAudioSource.volume = float.Parse(Edata.GetData("Sound_BG", "0"));
            BVController.StartTime();
            StartCoroutine(MoveBoaredupdate());
            BVEyeTracer.IsShowRing = false;
        }

        /// <summary>
        /// Pending power-up code, see the switch in Update; its default 0 makes the first frame
        /// restore the starting scale.
        /// </summary>
        private int r;
        /// <summary>
        /// Seconds since the last width reward; only rewards 1 and 2 reset it.
        /// </summary>
        private float timer;
        // Update is called once per frame
        void Update()
        {

            if (NewController_sjjx_001.instance.isOver)
                return;
            timer += Time.deltaTime;



            switch (r)
            {
                case 0:
                    transform.localScale = new Vector3(v.x, v.y, v.z);

                    r = 10;
                    break;
                case 1:

                    // Widens by 30%: width 10 becomes 13.
                    transform.localScale += new Vector3(transform.localScale.x * 0.3f, 0, 0);

                    r = 10;
                    break;
                case 2:

                    // Narrows by 30%: width 10 becomes 7.
                    transform.localScale -= new Vector3(transform.localScale.x * 0.3f, 0, 0);
                    r = 10;
                    break;
                case 3:
                    r = 10;
                    if (brickR == null)
                        print("BrickR == null");
                    if (gc.v == null)
                        print("gc.v == null");
                    if (brickR == null || gc.v == null)
                        break;

                    // Extra balls spawn 0.2 above the tracked main ball, v; if v was destroyed,
                    // no extra balls are spawned.
                    GameObject g1 = Instantiate(brickR, new Vector3(gc.v.position.x, gc.v.position.y + 0.2f, gc.v.position.z), Quaternion.identity);
                    g1.transform.SetParent(GameObject.Find("main").transform);
                    GameObject g2 = Instantiate(brickR, new Vector3(gc.v.position.x, gc.v.position.y + 0.2f, gc.v.position.z), Quaternion.identity);
                    g2.transform.SetParent(GameObject.Find("main").transform);
                    g1.name = "boll2";
                    g2.name = "boll2";
                    ball2List.Add(g1);
                    ball2List.Add(g2);
                    break;
                case 4:
                    if (brickR == null)
                        print("BrickR == null");
                    if (gc.v == null)
                        print("gc.v == null");
                    if (brickR == null || gc.v == null)
                    {
                        r = 10;
                        break;
                    }
                    GameObject g3 = Instantiate(brickR, new Vector3(gc.v.position.x, gc.v.position.y + 0.2f, gc.v.position.z), Quaternion.identity);
                    g3.transform.SetParent(GameObject.Find("main").transform);
                    GameObject g4 = Instantiate(brickR, new Vector3(gc.v.position.x, gc.v.position.y + 0.2f, gc.v.position.z), Quaternion.identity);
                    g4.transform.SetParent(GameObject.Find("main").transform);
                    g3.name = "boll2";
                    g4.name = "boll2";
                    ball2List.Add(g3);
                    ball2List.Add(g4);
                    r = 10;
                    break;


            }
            // These limits run after the switch each frame: width 16.9 widened to 21.97 is cut
            // back to about 15.38, and width 5 is raised to 6.5.
            if (transform.localScale.x >= 20f)//最大
            {
                transform.localScale -= new Vector3(transform.localScale.x * 0.3f, 0, 0);
            }
            if (transform.localScale.x <= 5)//最小
            {
                transform.localScale += new Vector3(transform.localScale.x * 0.3f, 0, 0);
            }
            // Once 10 seconds pass without a width reward, r is forced to 0 every frame, holding
            // the starting width; rewards 3 and 4 still act because the switch runs first.
            if (timer >= 10)
            {
                r = 0;
            }
            // The paddle still follows input while Regulation has Time.timeScale at 0, since
            // Update keeps running and MoveBoared does not use delta time.
            MoveBoared();
          

        }
        private void FixedUpdate()
        {

        }
        private IEnumerator MoveBoaredupdate()
        {
            while (true)
            {

                yield return null;
            }
        }
        private void MoveBoared()
        {
            Vector3 screenSpace = BVController.CurrentCamera.WorldToScreenPoint(transform.position);//获取3D世界物体的3D坐标screenSpace

            Vector3 mousePosition = Input.mousePosition;//获取鼠标的屏幕坐标
            mousePosition.z = screenSpace.z;//把验证过的3D世界物体的的z轴赋值给鼠标屏幕z赋值，代表两个Z轴一样
            // The eye tracker's screen coordinates replace the mouse's when eye tracking is on;
            // the depth set above is kept.
            if (BVEyeTracer.IsUseEyeTracering)
            {
                mousePosition.x = BVEyeTracer.tracerX;
                mousePosition.y = BVEyeTracer.tracerY;
            }


            Vector3 difference = BVController.CurrentCamera.ScreenToWorldPoint(mousePosition);//鼠标转换为的3D物体的3D世界坐标给与difference
            // Half the width is kept inside -36.3 and 32 so the paddle's edges stay between them:
            // width 10 allows x from -31.3 to 27.
            mixPos = -36.3f + transform.localScale.x / 2;
            maxPos = 32 - transform.localScale.x / 2;
            // Inside the range the input x is used; outside, x is clamped to the nearer limit, and
            // y and z never change.
            if (difference.x <= maxPos && difference.x >= mixPos)
            {
                transform.position = new Vector3(difference.x, transform.position.y, transform.position.z);
            }
            else
            {
                if (difference.x > maxPos)
                {

                    transform.position = new Vector3(maxPos, transform.position.y, transform.position.z);
                }
                else if (difference.x < mixPos)
                {

                    transform.position = new Vector3(mixPos, transform.position.y, transform.position.z);
                }
            }





        }
        float mixPos;
        float maxPos;
        private void OnTriggerEnter(Collider col)
        {


            Debug.Log("触发器 :" + col.name);
            // Rewards are told apart by object name, so they must keep the names reward1 to
            // reward4, which Bricks_sjjx_001.InitGo copies from the prefab. Each is destroyed on
            // contact and the eat clip plays.
            if (col.transform.name == "reward1")
            {
                Destroy(col.gameObject);
                r = 1;
                timer = 0;
                AudioSource.PlayClipAtPoint(eatClip, this.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));
            }
            if (col.transform.name == "reward2")
            {
                AudioSource.PlayClipAtPoint(eatClip, this.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));
                Destroy(col.gameObject);
                r = 2;
                timer = 0;
            }
            if (col.transform.name == "reward3")
            {
                AudioSource.PlayClipAtPoint(eatClip, this.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));
                Destroy(col.gameObject);
                // Rewards 3 and 4 leave the width timer running.
                r = 3;
            }
            if (col.transform.name == "reward4")
            {

                AudioSource.PlayClipAtPoint(eatClip, this.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));
                Destroy(col.gameObject);
                r = 4;
            }

        }
        /// <summary>
        /// Toggles the rules text and pauses or resumes the game through Time.timeScale; the hit
        /// clip plays on both.
        /// </summary>
        public void Regulation()
        {
            AudioSource.PlayClipAtPoint(hitClip, this.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));
            if (isRegulation)
            {
                regulationText.SetActive(true);
                isRegulation = false;
                Time.timeScale = 0;
            }
            else
            {
                regulationText.SetActive(false);
                isRegulation = true;
                Time.timeScale = 1;
            }

        }
        /// <summary>
        /// Called by the controller after a level is cleared: restores the starting width on the
        /// next frame and removes extra balls.
        /// </summary>
        public void RefreshBorad()
        {
            r = 0;

            ClearBall();
        }
        private void OnDestroy()
        {
            StopCoroutine(MoveBoaredupdate());
        }
        /// <summary>
        /// Destroyed entries compare equal to null in Unity, so balls already removed by the floor
        /// are skipped before the list is emptied.
        /// </summary>
        void ClearBall()
        {
            for (int i = 0; i < ball2List.Count; i++)
            {
                if (ball2List[i] != null)
                {
                    Destroy(ball2List[i]);
                }
            }
            ball2List.Clear();
        }

    }
}
