/*
 * Stores itself in a static instance during Awake. Asks the sibling UIEvents component to load the
 * missions scene 0.1 seconds after Start, and plays one of three clips on request.
 */
using System.Collections;
using UnityEngine;

namespace CaiSeXianTiao
{
	public class EnterMainScene : MonoBehaviour
    {
		public static EnterMainScene instance;
		
		public AudioClip okClip;
		public AudioClip winClip;
		public AudioClip overClip;
		public AudioClip unOkClip;
		bool isUnOk = false;

		private void Awake()
		{
			instance = this;
		}
		// Use this for initialization
		void Start ()
        {
            StartCoroutine(MainCoroutine());
        }

        IEnumerator MainCoroutine()
        {
            yield return new WaitForSeconds(0.1f);
            GetComponent<UIEvents>().LoadMissionsScene();
        }

        /// <summary>
        /// Plays at BVController.ZERO's position, with BVController.UI.sound_sound as the volume;
        /// keys other than "ok", "win" and "over" play nothing.
        /// </summary>
        public void PlayClip(string str)
		{
			if (str == "ok")
			{
				AudioSource.PlayClipAtPoint(okClip, BVController.ZERO.position, BVController.UI.sound_sound);
			}
			if (str == "win")
			{
				AudioSource.PlayClipAtPoint(winClip, BVController.ZERO.position, BVController.UI.sound_sound);
			}
			if (str == "over")
			{
				AudioSource.PlayClipAtPoint(overClip, BVController.ZERO.position, BVController.UI.sound_sound);
			}
		}
    }

}
