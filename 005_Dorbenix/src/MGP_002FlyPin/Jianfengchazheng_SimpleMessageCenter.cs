using System;
using System.Collections.Generic;

namespace MGP_002FlyPin
{
    /// <summary>
    /// A message bus: listeners of a message type are called when the message is sent.
    /// </summary>
    public class Jianfengchazheng_SimpleMessageCenter
    {
        public static readonly Jianfengchazheng_SimpleMessageCenter Instance = new Jianfengchazheng_SimpleMessageCenter();

        private readonly Dictionary<Jianfengchazheng_MsgType, Action> listeners = new Dictionary<Jianfengchazheng_MsgType, Action>();

        public void AddListener(Jianfengchazheng_MsgType type, Action listener)
        {
            Action current;
            listeners.TryGetValue(type, out current);
            listeners[type] = current + listener;
        }

        public void SendMsg(Jianfengchazheng_MsgType type)
        {
            Action current;
            if (listeners.TryGetValue(type, out current) && current != null)
            {
                current();
            }
        }
    }
}
