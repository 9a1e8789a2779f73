/*
 * Holds four prefab references and, in Awake, resets every GameInfo field to the same values as
 * its initializers.
 */
using UnityEngine;

namespace CaiSeXianTiao
{ 
	public class GamePrefabs : MonoBehaviour
	{
		public GameObject Game_Pre;
		public GameObject Levels_Pre;
		public GameObject Missions_Pre;
		public GameObject StartGame_Pre;

		private void Awake()
		{
			GameInfo.curLevelText = 1;
			GameInfo.gameLevel = 1;
			GameInfo.levelsIndex = 1;
            GameInfo.Score = 0;
            GameInfo.OverTime = 180;
        }
	}

}
