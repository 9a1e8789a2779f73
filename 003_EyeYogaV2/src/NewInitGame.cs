using UnityEngine;

/// <summary>
/// Only holds a reference to a game object.
/// </summary>
public class NewInitGame : MonoBehaviour {

    public GameObject game;
	// Use this for initialization
	void Start () {
		
	}
	
	
}
