/*
 * Exposes one Material field; its Start and Update bodies are empty.
 */
using UnityEngine;

public class SDYD_Streach : MonoBehaviour {

    public Material m;
	void Start () {
		
	}

    void Update()
    {
    }
}
