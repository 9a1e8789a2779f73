/*
 * Logs or sets the camera size by screen shape at start, and removes balls that land on this
 * floor.
 */
using UnityEngine;

namespace sjjx_001
{
	public class FloorTrigger_sjjx_001 : MonoBehaviour
	{
		private NewController_sjjx_001 gc;
		void Start()
		{
			gc = GameObject.Find("controller").GetComponent<NewController_sjjx_001>();
			float width = (float)Screen.width / Screen.height;

			if (1.78f - width > width - 1.33f)
			{
				Debug.Log("4/3");
			}
			else if (Screen.width == 2048 && Screen.height == 1536 || Screen.width == 2160 && Screen.height == 1620)
			{
				Camera.main.orthographicSize = 28.5f;
			}
			else if (Screen.height == 3840 && Screen.width == 2160)
			{
				Camera.main.orthographicSize = 32f;
			}
		}
		void OnCollisionEnter(Collision collision)
		{
			// Losing the main ball asks the controller for a replacement before destroying it;
			// extra balls are simply removed.
			if (collision.gameObject.tag == "boll")
			{
				gc.ReCoverBoll();

				Destroy(collision.gameObject);
			}
			if (collision.gameObject.tag == "boll2")
			{
				Destroy(collision.gameObject);
			}
		}
	}
}
