using UnityEngine;

/// <summary>
/// 索引数据.
/// </summary>
public struct PPLIndex
{
	/// <summary>
	/// The row.
	/// </summary>
	public int row;

	/// <summary>
	/// The col.
	/// </summary>
	public int col;

	/// <summary>
	/// Initializes a new instance of the <see cref="PPLIndex"/> struct.
	/// </summary>
	/// <param name="row">Row.</param>
	/// <param name="col">Col.</param>
	public PPLIndex(int row, int col)
	{
		// Row 0 is the row GetUnlinked treats as the ceiling anchor.
		this.row = row;
		this.col = col;
	}
}
