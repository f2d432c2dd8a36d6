/*
 * Seeds a board with fixed test layouts. Set walks a BoardConfiguration and places player one's
 * entries for the first player and player two's entries for the opponent through CreatePiece, then
 * runs any player-one actions. CreatePiece moves the player's existing General instead of creating
 * one, and builds every other piece from a named resource. The static configurations below are
 * ready-made inputs for Set.
 */
using System;


namespace NewEC
{
	public class TestPositions
	{
		/// <summary>
		/// Places the pieces of a board configuration and runs the actions for player 1
		/// </summary>
		/// <param name="board">The game board</param>
		/// <param name="player">Player 1</param>
		/// <param name="opponent">Player 2</param>
		/// <param name="config">The board configuration</param>
		public static void Set(Board board, Player player, Player opponent, BoardConfiguration config)
		{
			// All player-one entries are placed first, then player two's, so the actions run only
			// after the whole board is filled.
			foreach (var position in config.Player1)
			{
				CreatePiece(board, player, position.Name,
					position.Col, position.Row);
			}
			foreach (var position in config.Player2)
			{
				CreatePiece(board, opponent, position.Name,
					position.Col, position.Row);
			}

			// Player1Actions is optional; configurations that leave it unset skip this step.
			if (config.Player1Actions != null)
			{
				foreach (var action in config.Player1Actions)
				{
					action.Invoke(player);
				}
			}
		}

		/// <summary>
		/// The '0' default for direction means no direction was given. Set passes neither optional
		/// argument, so the pieces it places keep their default damage and direction.
		/// </summary>
		public static void CreatePiece(Board board, Player player, string resName, int col, int row, bool isDamaged = false, 
			char direction = '0')
		{
			var field = board.GetField(col, row);
			// No General is created here; the player's existing General is moved onto the field
			// instead.
			if (resName == "General")
			{
				player.General.MoveTo(field);
			}
			else
			{
				var resource = Resource.GetResource(resName);
				Activator.CreatePieceFromResource(resource, field, player);
			}

			// Both values are written together. Passing only isDamaged as true also sets Direction
			// to '0', and passing only a direction sets IsDamaged to false.
			if (isDamaged || direction != '0')
			{
				var piece = field.Content as Piece;
				piece.IsDamaged = isDamaged;
				piece.Direction = direction;
			}
		}

		/// <summary>
		/// Each position gives column then row, so player one's General goes to column 8, row 3.
		/// Names are passed unchanged to CreatePiece as resource names.
		/// </summary>
		public static BoardConfiguration MachineGunAttacksGeneral = new BoardConfiguration()
		{
			Player1 = new Position[] {
				new Position("General", 8, 3),
				new Position("Rifle", 10, 6),
				new Position("Mortar", 8, 9)
			},
			Player2 = new Position[] {
				new Position("General", 9, 5),
				new Position("Rifle", 9, 4),
				new Position("Machine_Gun", 8, 5),
				new Position("Rifle", 6, 3)
			}
		};

		/// <summary>
		/// After placement, player one's actions set every limited resource's Number to 1 and set
		/// Money to 1000.
		/// </summary>
		public static BoardConfiguration LimitedResource = new BoardConfiguration()
		{
			Player1 = new Position[] {
				new Position("General", 9, 1),
				new Position("Rifle", 10, 6),
				new Position("Mortar", 8, 9)
			},
			Player2 = new Position[] {
				new Position("General", 9, 5),
				new Position("Rifle", 9, 4),
				new Position("Machine_Gun", 8, 5),
				new Position("Rifle", 6, 3)
			},
			Player1Actions = new Action<Player>[] {
				p => p.LimitedResources.ForEach(x => x.Number = 1),
				p => p.Money = 1000
			}
		};

		public static BoardConfiguration SynolinWins = new BoardConfiguration()
		{
			Player1 = new Position[] {
				new Position("General", 9, 1),
				new Position("Rifle", 10, 6),
				new Position("Mortar", 8, 9)
			},
			Player2 = new Position[] {
				new Position("General", 9, 5),
				new Position("Rifle", 9, 4),
				new Position("Machine_Gun", 8, 5),
				new Position("Rifle", 6, 3)
			}
		};

		public static BoardConfiguration Mortar1 = new BoardConfiguration()
		{
			Player1 = new Position[] {
				new Position("General", 9, 6),
				new Position("Rifle", 10, 6),
				new Position("Mortar", 8, 9)
			},
			Player2 = new Position[] {
				new Position("General", 9, 5),
				new Position("Rifle", 9, 4),
				new Position("Machine_Gun", 8, 5),
				new Position("Rifle", 6, 3)
			}
		};

		/// <summary>
		/// Player one's General at 9,6 sits one row below the opponent's General at 9,5, with a
		/// Rifle beside it at 10,6.
		/// </summary>
		public static BoardConfiguration Grenade1 = new BoardConfiguration()
		{
			Player1 = new Position[] {
				new Position("General", 9, 6),
				new Position("Rifle", 10, 6)
			},
			Player2 = new Position[] {
				new Position("General", 9, 5)
			}
		};

		public static BoardConfiguration Simple1 = new BoardConfiguration()
		{
			Player1 = new Position[] {
				new Position("General", 9, 6)
			},
			Player2 = new Position[] {
				new Position("General", 9, 5)
			}
		};

		public static BoardConfiguration BoardConfiguration1 = new BoardConfiguration()
		{
			Player1 = new Position[] {
				new Position("General", 9, 6),
				new Position("Rifle", 8, 6),
				new Position("Machine_Gun", 11, 7) 
			},
			Player2 = new Position[] {
				new Position("General", 9, 5),
				new Position("Rifle", 8, 5),
				new Position("Mortar", 7, 6) 
			}
		};

		public static BoardConfiguration BoardConfiguration2 = new BoardConfiguration()
		{
			Player1 = new Position[] {
				new Position("General", 5, 6),
				new Position("Rifle", 4, 6),
				new Position("Machine_Gun", 7, 7) 
			},
			Player2 = new Position[] {
				new Position("General", 5, 5),
				new Position("Rifle", 4, 5),
				new Position("Mortar", 3, 6) 
			}
		};
	}
}
