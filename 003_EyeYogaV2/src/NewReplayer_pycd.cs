/*
 * After the first frame has finished, spawns the game prefab and parents it under this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NewReplayer_pycd : MonoBehaviour 
{
	public GameObject game;
	// Use this for initialization
	IEnumerator Start()
	{
		yield return new WaitForEndOfFrame();
		GameObject tempgm = Instantiate(game);
		tempgm.transform.SetParent(transform);
	}
}
