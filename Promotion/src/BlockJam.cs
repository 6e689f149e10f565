using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The board. The player puts a block into an empty cell; full rows and columns are removable
/// lines, which are cleared.
/// </summary>
public class BlockJam : MonoBehaviour
{
	public enum ENDGAME_TYPE
	{
		DEFAULT,
		BOMB
	}

	/// <summary>
	/// Raised after a move that fills lines: [0] the removable rows, [1] the removable columns.
	/// </summary>
	public static event Callback<List<int>[]> OnGetRemoveableLines;
	public static event Callback<int> OnUpdateScore;

	private int width;
	private int height;
	private bool[] blocks = new bool[0];
	private int score;

	/// <summary>
	/// Lays out a width x height board from the plan, row by row: plan[i][0] is 2 for a block and
	/// 1 for an empty cell.
	/// </summary>
	public void NewGameForTutorial( int width, int height, int[][] plan, int mode )
	{
		this.width = width;
		this.height = height;
		blocks = new bool[width * height];
		for( int i = 0; i < blocks.Length; ++i )
		{
			blocks[i] = plan[i][0] == 2;
		}
	}

	/// <summary>
	/// The player's move: a block into the cell of that index; a full cell takes none.
	/// </summary>
	private void OnClickCell( int index )
	{
		if( blocks[index] ) return;
		blocks[index] = true;

		score++;
		if( OnUpdateScore != null ) OnUpdateScore( score );

		List<int>[] lines = new List<int>[] { new List<int>(), new List<int>() };
		for( int row = 0; row < height; ++row )
		{
			if( IsFull( row * width, 1, width ) ) lines[0].Add( row );
		}
		for( int column = 0; column < width; ++column )
		{
			if( IsFull( column, width, height ) ) lines[1].Add( column );
		}
		if( lines[0].Count + lines[1].Count == 0 ) return;

		foreach( int row in lines[0] ) Clear( row * width, 1, width );
		foreach( int column in lines[1] ) Clear( column, width, height );
		if( OnGetRemoveableLines != null ) OnGetRemoveableLines( lines );
	}

	private bool IsFull( int first, int step, int count )
	{
		for( int i = 0; i < count; ++i )
		{
			if( !blocks[first + i * step] ) return false;
		}
		return true;
	}

	private void Clear( int first, int step, int count )
	{
		for( int i = 0; i < count; ++i )
		{
			blocks[first + i * step] = false;
		}
	}
}
