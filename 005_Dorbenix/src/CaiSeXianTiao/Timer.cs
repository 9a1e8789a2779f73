/*
 * Counts GameInfo.OverTime down once per accumulated second and shows it on this object's Text and
 * through BVController.UI. On reaching zero, it plays the "over" clip and opens the game-over
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CaiSeXianTiao
{
	[DisallowMultipleComponent]
	public class Timer : MonoBehaviour
	{
		private float timer = 0;
		private void Update()
		{
			if (GameInfo.OverTime >= 0)
			{
				timer += Time.deltaTime;
				if (timer >= 1)
				{
					GameInfo.OverTime--;
					timer = 0;
					this.GetComponent<Text>().text = GameInfo.OverTime.ToString();
					BVController.UI.SetTimeText(GameInfo.OverTime.ToString());
                    if (GameInfo.OverTime == 0)
					{
						EnterMainScene.instance.PlayClip("over");
						BVController.UI.OpenGameoverPanel("游戏结束");
					}
				}
			}
		}
	}
}
