/*
 * The first help click instantiates go, and later clicks reactivate that same copy.
 */
using UnityEngine;

public class rhs_HelpCtrl : MonoBehaviour {
	public GameObject go;
	public GameObject currentGo;
	
	// Use this for initialization
	void Start () {
		currentGo = null;	
	}
	
	public void BtnHelpClick()
	{
		Debug.Log("Help  Help  Help");
		if(currentGo == null)
		{
			currentGo = Instantiate(go);
		}
		else
		{
			currentGo.SetActive(true);
		}
	}
	
}
