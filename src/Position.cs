/*
 * Data holders for a starting layout: named pieces at a column and row for each player, plus
 * optional player-one actions.
 */
using System;

namespace NewEC
{
	public class Position
	{
		public string Name;
		public int Col;
		public int Row;

		public Position(string name, int col, int row)
		{
			this.Name = name;
			this.Col = col;
			this.Row = row;
		}
	}

	public class BoardConfiguration
	{
		public Position[] Player1;
		public Position[] Player2;
		public Action<Player>[] Player1Actions;
	}
}
