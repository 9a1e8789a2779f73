using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns uiController on half a second after start.
/// </summary>
public class NewTest01 : MonoBehaviour
{
    public GameObject uiController;

    // Start is called before the first frame update
    void Start()
    {
       StartCoroutine(wait());
    }

    IEnumerator wait() { 
        yield return new WaitForSeconds(.5f);
        uiController.SetActive(true);
    }
}
