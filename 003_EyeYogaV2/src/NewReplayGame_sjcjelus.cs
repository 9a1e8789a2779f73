/*
 * Waits until the end of the first frame, then creates a copy of the game prefab as a child of
 * this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NewReplayGame_sjcjelus : MonoBehaviour
{
    public GameObject game;
    // Use this for initialization
    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        Instantiate(game).transform.SetParent(transform);
    }
}
