using UnityEngine;

namespace CaiSeXianTiao
{
	/// <summary>
	/// Menu flow: the missions view, then a mission's levels, then the game of the chosen level.
	/// Each view is a prefab of GamePrefabs, shown in place of the one before.
	/// </summary>
	public class UIEvents : MonoBehaviour
	{
		static GameObject currentView;

		public void LoadMissionsScene ()
		{
			ShowView (FindObjectOfType<GamePrefabs> ().Missions_Pre);
		}

		/// <summary>
		/// The mission's number is the end of its name ("Mission-2").
		/// </summary>
		public void MissionButtonEvent (GameObject mission)
		{
			GameInfo.gameLevel = int.Parse (mission.name.Split ('-') [1]);
			ShowView (FindObjectOfType<GamePrefabs> ().Levels_Pre);
		}

		/// <summary>
		/// The level's number is the end of its name ("Level-3").
		/// </summary>
		public void LevelButtonEvent (GameObject level)
		{
			GameInfo.levelsIndex = int.Parse (level.name.Split ('-') [1]);
			GameInfo.curLevelText = GameInfo.levelsIndex;
			ShowView (FindObjectOfType<GamePrefabs> ().Game_Pre);
		}

		static void ShowView (GameObject prefab)
		{
			if (currentView != null) {
				Destroy (currentView);
			}
			currentView = Instantiate (prefab, FindObjectOfType<GamePrefabs> ().transform);
		}
	}
}
