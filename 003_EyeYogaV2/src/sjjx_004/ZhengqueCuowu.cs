using UnityEngine;
using UnityEngine.SceneManagement;

namespace sjjx_004
{
    public class ZhengqueCuowu : MonoBehaviour
    {
        GameController gc;
        private float timer;
        // Start is called before the first frame update
        void Start()
        {
            gc = GameObject.Find("GameController").GetComponent<GameController>();
        }

        // Update is called once per frame
        void Update()
        {
            // Only the object named tuichu sets isStart, and it does so every frame while active.
            // ResetBtn's clear lasts only once this object is inactive.
            if (this.gameObject.name == "tuichu")
            {
                gc.isStart = true;
            }
        }
    }
}
