/*
 * After a 0.1-second delay, finds the GameObject named "Level-" plus GameInfo.levelsIndex and
 * passes it to this object's UIEvents LevelButtonEvent.
 */
using UnityEngine;
using System.Collections;

namespace CaiSeXianTiao
{
	public class EnterLevelScene : MonoBehaviour
	{
		// Use this for initialization
		void Start ()
		{
			StartCoroutine (LevelsCoroutine ());
		}

		IEnumerator LevelsCoroutine ()
		{
			yield return new WaitForSeconds (0.1f);
			int index = GameInfo.levelsIndex;
			GameObject button = GameObject.Find ("Level-" + index.ToString ());
			button.GetComponent<UIEvents> ().LevelButtonEvent (button);
		}
	}

}
