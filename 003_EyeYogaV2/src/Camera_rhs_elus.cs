/*
 * On wake, screens at most 1400 pixels wide get orthographic size 15.
 */
using UnityEngine;
public class Camera_rhs_elus : MonoBehaviour {

	void Awake()
	{
		if (Screen.width <= 1400) {
			JALLERO.Stero.SteroController.SetOrthographicSize (15);
		}
	}
}
