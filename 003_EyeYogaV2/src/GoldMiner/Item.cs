/*
 * Stores a value and speed for a mine object according to its Itemgo kind. Setting GetItemgo fills
 * both from the switch and then drops the object at a random local position.
 */
using UnityEngine;

namespace GoldMiner
{
    public class Item : MonoBehaviour
    {

        public int gold;
        public float speed;
        float runspeed = 100;

        public Itemgo itemgo;
        public Itemgo GetItemgo
        {
            get { return itemgo; }
            set
            {
                itemgo = value;
                SetItemGo(value);
                Init();
            }
        }

        public void Init()
        {
            // x is drawn from -6.5 to 6.5 and y from 0 down to -4, in the parent's local space.
            transform.localPosition = new Vector2(Random.Range(-6.5f, 6.5f), Random.Range(0f, -4f));
        }
        void SetItemGo(Itemgo itemgo)
        {
            switch (itemgo)
            {
                case Itemgo.Rock:
                    // Integer Range excludes the upper bound, so rocks are worth 10 to 30. The two
                    // gold kinds below likewise give 30 to 50 and 50 to 130.
                    gold = Random.Range(10, 31);
                    speed = 10;
                    break;
                case Itemgo.Gold1:
                    gold = Random.Range(30, 51);
                    speed = runspeed;
                    break;
                case Itemgo.Gold2:
                    gold = Random.Range(50, 131);
                    speed = 50;
                    break;
                case Itemgo.Gold3:
                    gold = 300;
                    speed = 20;
                    break;
                case Itemgo.Mouse:
                    gold = -1000;
                    speed = runspeed;
                    break;
                case Itemgo.Diamond:
                    gold = 500;
                    speed = runspeed;
                    break;
                case Itemgo.Boom:
                    gold = 0;
                    speed = runspeed;
                    break;
                // Any other kind leaves gold and speed unchanged.
                default:
                    break;
            }
        }
    }
}
