/*
 * Each button click alternately shows and hides the first child; since b starts true, the first
 * click shows it.
 */
using UnityEngine;
using UnityEngine.UI;

public class RegulationCon : MonoBehaviour {
    bool b = true;
    // Use this for initialization
    void Start () {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            transform.GetChild(0).gameObject.SetActive(b);
            b = !b;
        });

    }
	
    
}
