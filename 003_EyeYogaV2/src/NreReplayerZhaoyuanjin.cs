/*
 * A coroutine that waits 0.1 seconds, then instantiates the game prefab and parents the copy under
 * this object.
 */
using EyeYogaV2.Engine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NreReplayerZhaoyuanjin : MonoBehaviour
{
    public GameObject game;
    IEnumerator Start()
    {
        yield return new WaitForSeconds(0.1f);
        GameObject.Instantiate(game).transform.SetParent(this.transform);
    }
}
