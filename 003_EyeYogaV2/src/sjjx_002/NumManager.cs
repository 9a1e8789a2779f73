/*
 * Holds two shared timers for the card game: b opens after one second without a flip and gates
 * clicks in TurnAnim, and turnTimers counts flips until a pair is ready to judge.
 */
using UnityEngine;

namespace sjjx_002
{
    public class NumManager : MonoBehaviour
    {

        public static NumManager Instance;
        public float isTurnTimer = 0f;
       
        
        public bool b = false;
       

        //判断是否翻转两张卡片
        public bool isPanduan = false;
        public int turnTimers = 0;
        void Awake()
        {
           
            Instance = this;
        }

        // Update is called once per frame
        void Update()
        {
            isTurnTimer += Time.deltaTime;
        
            if (isTurnTimer >= 1f)
            {
                b = true;
              
            }
            // turnTimers is an int, so this comparison fires once it reaches 2 flips.
            if (turnTimers >= 1.2f)
            {
                Panduan();

            }

        }
        public void Panduan()
        {
            isPanduan = true;
            turnTimers = 0;
        }

    }
}
