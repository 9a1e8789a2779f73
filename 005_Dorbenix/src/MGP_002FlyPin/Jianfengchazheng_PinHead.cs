/*
 * Ends the pin game on contact. When a 2D trigger collider named PinHead enters this one, a
 * GameOver message is sent to the shared message center.
 */
using UnityEngine;

namespace MGP_002FlyPin
{
    public class Jianfengchazheng_PinHead : MonoBehaviour
    {
        void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.name.Equals("PinHead"))
            {
                Jianfengchazheng_SimpleMessageCenter.Instance.SendMsg(Jianfengchazheng_MsgType.GameOver);
            }
        }

    }
}
