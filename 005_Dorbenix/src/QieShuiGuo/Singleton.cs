/*
 * Gives each MonoBehaviour type T one instance that is found on first use: Instance returns the
 * cached one, otherwise looks for one in the scene, otherwise creates a new GameObject carrying T.
 * The lookup runs under a lock, and once any Singleton of that T is destroyed, every later
 * Instance call returns null.
 */
using UnityEngine;

namespace QieShuiGuo
{
    //泛型单例模型

    //修改当前model的目的是 让这个泛型模板，有点约束性，非UnityEngine是不能使用的
    //使当前单例，只能针对继承自MonoBehaviour的类型
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        #region Fields
        /// <summary>
        /// Static fields in a generic class exist once per closed type, so each T has its own lock,
        /// instance and quitting flag.
        /// </summary>
        private static object _lock = new object();
        //当前类的静态实例
        private static T _instance = null;
        //当obj引用丢失时，会自动加载这个脚本，这时将这个脚本挂载到一个游戏对象（空物体）上，再给这个对象赋给当前的启动单例（instance）
        //内部：但是如果一直有这个单例存在，这时获得单例实例时，会跟新挂载一个
        //解决方法：写个变量，来标识这个单例引用已经被销毁了，加上OnDestroy事件

        private static bool applicationIsQuitting = false;
        #endregion
        #region Methods
        // Properties
        public static T Instance
        {
            get
            {
                // After OnDestroy has run for this T, this returns early, so no new GameObject is
                // created.
                if (applicationIsQuitting)
                    return null;

                lock (_lock)
                {
                    if (_instance == null)
                    {
                        _instance = FindObjectOfType(typeof(T)) as T;
                        // When more than one T exists in the scene, the first one found is cached
                        // and returned, and nothing is created.
                        if (FindObjectsOfType(typeof(T)).Length > 1)
                        {
                            return _instance;
                        }
                        if (_instance == null)
                        {
                            // Reached only when no T exists in the scene; the new object is named
                            // after the type.
                            GameObject singleton = new GameObject();
                            _instance = singleton.AddComponent<T>();
                            singleton.name = "(singleton) " + typeof(T).ToString();
                        }
                    }
                    return _instance;
                }
            }
        }
        /// <summary>
        /// 销毁单例对象的时候，标记单例已被销毁
        /// 之后不再创建新的单例对象
        /// </summary>
        public void OnDestroy()
        {
            // Set when any instance of this T is destroyed, not only the cached one.
            applicationIsQuitting = true;
        }
        #endregion
    }
}
