/*
 * Handles clicks on one card: a click turns it face up only when NumManager allows a flip and the
 * card is not already up, and it then adds the card to GameController's golist. Turning back is
 * driven by isBack, which GameController's Fanzhuan sets and Update checks each frame.
 */
using UnityEngine;



namespace sjjx_002
{
    public class TurnAnim : MonoBehaviour
    {
        


        private GameController gc;
        //判断卡片是否翻转
        public bool isTurn=true;
        //动画
        private Animation anim;
        //判断是否翻转回去
        public bool isBack = false;
        // Start is called before the first frame update
        void Start()
        {
            gc = GameObject.Find("GameController").GetComponent<GameController>();
            anim = GetComponent<Animation>();

        }

        // Update is called once per frame
        void Update()
        {
            CardBack();
        }
        private void OnMouseDown()
        {
            if (NumManager.Instance.b == true)
            {
           
            CardTurn();
                // The gate and its timer reset even when the card was already face up.
                NumManager.Instance.b = false;
                NumManager.Instance.isTurnTimer = 0;
            }
            
        }

        //进行卡片翻转
        private void CardTurn()
        {
            if (isTurn == true)
            {

                gc.golist.Add(this.gameObject);
                NumManager.Instance.turnTimers++;
            anim.clip = anim.GetClip("turn");
            anim.Play();
                // Clearing isTurn keeps the same card from being added to golist twice.
                isTurn = false;
            }
           
            //0.7秒判断
            //判断第一减二个数字是否相等
            //如果相等删除连个数组数据
            //如果不等翻转回去
        }
        //进行卡片反转
        private void CardBack()
        {
            if (isBack == true)
            {
                anim.clip = anim.GetClip("back");
                anim.Play();
                isTurn = true;
                isBack = false;
            }
        }
    }
}
