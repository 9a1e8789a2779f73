/*
 * Waits for the end of the first frame, then spawns gameObj as a child of this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NewReplayeGame_pintu : MonoBehaviour
{
    public GameObject gameObj;

    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        GameObject.Instantiate(gameObj).transform.SetParent(transform);
    }
}
