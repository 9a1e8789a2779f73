using UnityEngine;

namespace CaiSeXianTiao
{
	/// <summary>
	/// A level button of the levels table, rated with stars.
	/// </summary>
	[DisallowMultipleComponent]
	public class TableLevel : MonoBehaviour
	{
		public enum StarsNumber { ZERO = 0, ONE = 1, TWO = 2, THREE = 3 };
	}
}
