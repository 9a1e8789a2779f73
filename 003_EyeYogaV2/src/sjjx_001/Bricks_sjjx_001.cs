/*
 * Runs one brick: at start it gives its own material one of the first five textures from the level
 * controller, and each hit by a ball named boll or boll2 costs one HP. At zero HP it lowers the
 * controller's brick count, adds a point, may drop a reward and destroys itself; hits after the
 * game is over are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

namespace sjjx_001
{
    public class Bricks_sjjx_001 : MonoBehaviour
    {
        private NewController_sjjx_001 gc;
        public int HP;//砖块血量
        public Material red1;
        public Material blue1;
        public Material yellow1;
        public GameObject reward1;
        public GameObject reward2;
        public GameObject reward3;
        public GameObject reward4;
        Material mat;

        void Start()
        {
            gc = GameObject.Find("controller").GetComponent<NewController_sjjx_001>();
            int a = Random.Range(0, 5);
            mat = this.gameObject.GetComponent<MeshRenderer>().material;
            // Assigns a random texture to this brick's own material; list_Texts needs at least 5
            // entries.
            mat.SetTexture("_MainTex", NewLevelController_sjjx_001.instance.list_Texts[a]);
        }
        /// <summary>
        /// Spawns a reward at the brick under main and copies the prefab's name, since the paddle
        /// recognises rewards by name.
        /// </summary>
        void InitGo(GameObject _go)
        {

            GameObject g = Instantiate(_go, transform.position, Quaternion.identity);
            g.transform.SetParent(GameObject.Find("main").transform);
            g.transform.name = _go.transform.name;
        }
        void OnCollisionEnter(Collision col)
        {
			if (NewController_sjjx_001.instance.isOver)
				return;
			if (col.transform.name == "boll"|| col.transform.name == "boll2")
            {
               


                HP--;
                // Only an exact drop to 0 destroys the brick, so HP set to 0 or less never
                // triggers it.
                if (HP == 0)
                {
                    gc.brickNum--;
                    // n is 0 to 20: reward1 (n 0 or 1) comes 2/21 of the time, reward2 and reward3
                    // 1/21 each, reward4 (n 4 to 6) 3/21, nothing 14/21.
                    int n = Random.Range(0, 21);
                    NewController_sjjx_001.instance.score += 1;
                    if (n >= 0 && n < 1)
                    {
                        InitGo(reward1);
                    }
                    switch (n)
                    {
                        case 1:
                            InitGo(reward1);
                            break;
                        case 2:
                            InitGo(reward2);
                            break;
                        case 3:
                            InitGo(reward3);
                            break;
                        case 4:
                            InitGo(reward4);
                            break;
                        case 5:
                            InitGo(reward4);
                            break;
                        case 6:
                            InitGo(reward4);
                            break;

                        default:
                            break;
                    }

                    Destroy(this.gameObject);
                }
            }
           
        }
    }
}
