/*
 * Each frame, sizes this rect and the material's _VideoBackSize for the screen. At exactly 2048 by
 * 1536 it uses 750 by 550 and 1; otherwise it uses a zero size delta and 1.5.
 */
using UnityEngine;

public class ZXT_Streach : MonoBehaviour 
{

	public Material m;

	void Start()
	{
		
	}

	void Update()
	{
		if (Screen.width == 2048 && Screen.height == 1536)
		{
			this.GetComponent<RectTransform>().sizeDelta = new Vector2(750, 550);
			m.SetFloat("_VideoBackSize", 1);
		}
		else
		{
			// A zero sizeDelta makes the rect the same size as its anchor area.
			this.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);
			m.SetFloat("_VideoBackSize", 1.5f);
		}
	}
}
