using UnityEngine;

namespace FENLETRA.YHB_Mono
{
    /// <summary>
    /// Generic MonoBehaviour singleton: the instance in the scene is found, or one is made on a new object.
    /// </summary>
    public class SingletonBase<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;
        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                    if (instance == null)
                    {
                        instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                }
                return instance;
            }
        }
    }
}
