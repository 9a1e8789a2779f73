/*
 * Spawns a copy of the destroy effect under this object at a given position and removes it after
 * fxTime seconds.
 */
using UnityEngine;

/// <summary>
/// 消除特效
/// </summary>
public class ZuMaFXManager : MonoBehaviour
{
    public static ZuMaFXManager Instance;

    public GameObject destroyFXPrefab;
    public float fxTime = 1f;

    private void Awake()
    {
        Instance = this;
    }

    public void ShowDestroyFX(Vector3 pos)
    {
        GameObject fx = Instantiate(destroyFXPrefab, pos, Quaternion.identity, transform);
        fx.SetActive(true);
        Destroy(fx, fxTime);
    }
}
