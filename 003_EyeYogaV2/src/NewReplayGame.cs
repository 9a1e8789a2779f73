/*
 * Awake makes a copy of gamePre, parents it under this object and keeps the copy in g, so
 * destroying this holder also destroys the spawned game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NewReplayGame : MonoBehaviour
{
    public GameObject gamePre;
    public GameObject g;
    void Awake()
    {
        g = GameObject.Instantiate(gamePre);
        g.transform.SetParent(transform);
    }

    // Start is called before the first frame update
    void Start()
    {
    
    }
    IEnumerator wait()
    {
        yield return new WaitForSeconds(0.2f);
        GameObject gw = GameObject.Instantiate(gamePre);
        yield return new WaitForSeconds(0.2f);
        Destroy(gw.gameObject);
    }
}
