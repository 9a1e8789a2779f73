/*
 * Waits until the end of the first frame, then instantiates the game prefab under this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadGame_yslb : MonoBehaviour
{
    public GameObject game;
    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        GameObject go=Instantiate(game);
        go.transform.SetParent(transform);
    }
}
