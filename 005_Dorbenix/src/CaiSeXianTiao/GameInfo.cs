/*
 * Static game state kept across scenes: level indices, score and countdown seconds.
 */
namespace CaiSeXianTiao
{ 
	public class GameInfo
	{
		public static int curLevelText = 1;
		public static int gameLevel = 1;
		public static int levelsIndex = 1;
		public static int Score = 0;
		public static int OverTime = 180;
	}
}
