/*
 * After 0.1 seconds, passes the GameObject named "Mission-" plus GameInfo.gameLevel to the sibling
 * UIEvents component's MissionButtonEvent.
 */
using System.Collections;

using UnityEngine;

namespace CaiSeXianTiao
{
	public class EnterMissions : MonoBehaviour
	{
		// Use this for initialization
		void Start ()
		{
			StartCoroutine (MissionsCoroutine ());
		}

		IEnumerator MissionsCoroutine ()
		{
			yield return new WaitForSeconds (0.1f);
			int levelOpen = GameInfo.gameLevel;
			GetComponent<UIEvents> ().MissionButtonEvent (GameObject.Find ("Mission-" + levelOpen.ToString ()));
		}
	}

}
