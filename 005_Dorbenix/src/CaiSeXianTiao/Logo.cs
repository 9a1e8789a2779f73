/*
 * Loads the scene named "Main" after sleepTime seconds, five by default.
 */
using UnityEngine;

namespace CaiSeXianTiao
{
	public class Logo : MonoBehaviour
	{
		public float sleepTime = 5.0f;

		void Start ()
		{
			Invoke ("LoadMainScene", sleepTime);
		}

		void LoadMainScene ()
		{
			Application.LoadLevel ("Main");
		}
	}

}
