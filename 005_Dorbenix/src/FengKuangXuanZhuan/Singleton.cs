namespace FengKuangXuanZhuan
{
    using UnityEngine;

    /// <summary>
    /// One instance per type: the one in the scene, or a new one on its own object.
    /// Initialize runs once when the instance wakes.
    /// </summary>
    public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T>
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

        private void Awake()
        {
            if (instance == null)
            {
                instance = (T)this;
            }
            Initialize();
        }

        protected virtual void Initialize()
        {
        }
    }
}
