/*
 * Generic singleton base that caches the first T found in the scene, or creates a persistent
 * GameObject named after T when neither a T nor an object of that name exists.
 */
using UnityEngine;
using EyeYogaV2.Engine;

/// <summary>
/// 单例管理模板
/// 1. 如果场景中存在多个会报错
/// 2. 如果场景中没有该物体则在场景中创建一个
/// 3. 场景中可能存在游戏中不需要显示的该单例物体，仅实例化一个就行了
/// </summary>
public abstract class SingleTemplate_lts_001<T> : MonoBehaviour where T : SingleTemplate_lts_001<T>
{

    protected static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
                // When duplicates exist, the first one found is still cached and returned after
                // logging.
                if (FindObjectsOfType<T>().Length > 1)
                {
                    Debug.LogError("场景中的单例脚本数量 > 1:" + _instance.GetType().ToString());
                    return _instance;
                }
                if (_instance == null)
                {
                    string instanceName = typeof(T).Name;

                    // A GameObject named after T that lacks the component is only logged, and
                    // Instance then returns null.
                    GameObject instanceGO = GameObject.Find(instanceName);
                    if (instanceGO == null)
                    {//创建一个新的单例物体
                        instanceGO = new GameObject(instanceName);
                        DontDestroyOnLoad(instanceGO);
                        _instance = instanceGO.AddComponent<T>();
                        DontDestroyOnLoad(_instance);
                    }
                    else
                    {
                        Debug.LogError("场景中已存在单例脚本所挂载的游戏物体:" + instanceGO.name);
                    }
                }
            }

            return _instance;
        }
    }

    void OnDestroy()
    {
        // Any destroyed T clears the cache, even a duplicate, so the next access searches the
        // scene again.
        _instance = default(T);
    }
}
