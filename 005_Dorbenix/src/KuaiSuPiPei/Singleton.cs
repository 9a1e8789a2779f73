/*
 * Gives each T one reachable instance: Awake registers the component, and Instance, when no live
 * one exists, creates a GameObject named after T, adds T to it and keeps it across scene loads.
 */
using UnityEngine;

namespace KuaiSuPiPei
{
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;
        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    var obj = new GameObject() { name = typeof(T).Name + "<Singleton>" };
                    instance = obj.AddComponent<T>();
                    DontDestroyOnLoad(obj);//切换场景时不销毁
                }
                return instance;
            }
        }
        public virtual void Awake()
        {
            instance = this as T;
        }
    }
}
