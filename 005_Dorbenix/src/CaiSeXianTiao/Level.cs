namespace CaiSeXianTiao
{
	/// <summary>
	/// One level of the game (its grid data).
	/// </summary>
	[System.Serializable]
	public class Level
	{
	}
}
