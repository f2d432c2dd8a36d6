using System.Windows.Controls.Primitives;

namespace NewEC
{
	/// <summary>
	/// The 12 by 12 game board. Its children are the fields only, added row by row, so the field
	/// at (col, row) is child row * NumberOfColumns + col.
	/// </summary>
	public class Board : UniformGrid
	{
		#region Public Constants
		public const int NumberOfColumns = 12;
		public const int NumberOfRows = 12;
		#endregion //Public Constants

		public Board()
			: base()
		{
			Columns = NumberOfColumns;
			Rows = NumberOfRows;
			for (int row = 0; row < NumberOfRows; row++)
			{
				for (int col = 0; col < NumberOfColumns; col++)
				{
					Children.Add(new Field(col, row));
				}
			}
		}

		/// <summary>
		/// Returns null for a position off the board.
		/// </summary>
		public Field GetField(int col, int row)
		{
			if (col < 0 || col >= NumberOfColumns || row < 0 || row >= NumberOfRows)
				return null;
			return Children[row * NumberOfColumns + col] as Field;
		}
	}
}
