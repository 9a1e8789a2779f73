/*
 * On start, destroys the only child if there is exactly one, waits 0.3 seconds, then instantiates
 * m and parents the copy here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class NewReplayeGame : MonoBehaviour {
    public GameObject m;
    IEnumerator Start () {
        if (transform.childCount == 1)
        {
            Destroy(transform.GetChild(0).gameObject);
        }
        yield return new WaitForSeconds(0.3f);
        GameObject g = Instantiate(m);
        g.transform.SetParent(transform);
	}
}
