using UnityEngine;
using System.Collections.Generic;

namespace CaiSeXianTiao
{
	/// <summary>
	/// Level manager. Holds the default settings and all levels of the game.
	/// </summary>
	[DisallowMultipleComponent]
	public class LevelsManager : MonoBehaviour
	{
		/// <summary>
		/// Static fields are not serialized by Unity, so neither limit can be changed in the
		/// Inspector. Both limits are shared by every LevelsManager and fixed at 12.
		/// </summary>
		public static readonly int rowsLimit = 12;

		public static readonly int colsLimit = 12;
		
		/// <summary>
		/// Default sprite for the tiles.
		/// </summary>
		[SerializeField]
		public Sprite defaultSprite;

		/// <summary>
		/// For every level, create random color for each tile.
		/// </summary>
		public bool createRandomColor = true;

		/// <summary>
		/// Default cols number for every level.
		/// </summary>
		public int numberOfCols = 5;

		/// <summary>
		/// Default rows number for every level.
		/// </summary>
		public int numberOfRows = 5;

		/// <summary>
		/// All levels of the game.
		/// </summary>
		public List<Level> levels = new List<Level> ();
	}

}
