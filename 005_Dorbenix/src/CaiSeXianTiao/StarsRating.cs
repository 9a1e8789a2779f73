/*
 * Rates a level from one to three stars by comparing time plus movements against two and three
 * times gridSize.
 */
using UnityEngine;

namespace CaiSeXianTiao
{
	public class StarsRating
	{
		/// <summary>
		/// The minimum difficulty coefficient.
		/// </summary>
		static float minCoefficient = 2.0f;
		
		/// <summary>
		/// The max difficulty coefficient.
		/// </summary>
		static float maxCoefficient = 3.0f;

		public static TableLevel.StarsNumber GetLevelStarsRating (int time, int movements, int gridSize)
		{
			float difficultyCoefficient;

			difficultyCoefficient = time + movements;  

			// Example with gridSize 10: a sum of 20 or less gives three stars, 21 to 29 gives two,
			// and 30 or more gives one.
			if (difficultyCoefficient <= gridSize * minCoefficient)
			{
				return TableLevel.StarsNumber.THREE;
			}
			else if (difficultyCoefficient > gridSize * minCoefficient && difficultyCoefficient < gridSize * maxCoefficient)
			{
				return TableLevel.StarsNumber.TWO;
			}
			else
			{
				return TableLevel.StarsNumber.ONE;
			}
		}
	}

}
