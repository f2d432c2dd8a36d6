using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using NewEC;

namespace NewEC
{
	/// <summary>
	/// Deprecated
	/// </summary>
	public class Piece_old : Control, INotifyPropertyChanged
	{
		#region Public Static Properties
		#region Neighborhoods
		/// <summary>
		/// All four piece types share this one list instance, so changing it in place changes every
		/// neighbourhood built from it.
		/// </summary>
		private static List<Point> AdjacentFields;
		private static Dictionary<string, List<Point>> MoveNeighborDefinitions;
		private static Dictionary<string, List<Point>> RangeNeighborDefinitions;
		#endregion //Neighborhoods
		#endregion //Public Static Properties

		#region Static Constructor
		static Piece_old()
		{
			// The eight offsets around a field, given as (column, row) deltas and added to Col and
			// Row when ranges are computed.
			AdjacentFields = new List<Point>()
			{
				new Point(-1, -1),
				new Point(-1, 0),
				new Point(-1, 1),
				new Point(0, 1),
				new Point(1, -1),
				new Point(1, 0),
				new Point(1, 1),
				new Point(0, -1)
			};
			MoveNeighborDefinitions = new Dictionary<string, List<Point>>();
			RangeNeighborDefinitions = new Dictionary<string, List<Point>>();

			// Makes the control look up a default style keyed on Piece_old instead of inheriting
			// the Control style.
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
				typeof(Piece_old),
				new FrameworkPropertyMetadata(typeof(Piece_old))
				);

			// Keys use underscores because the lookup methods replace spaces with underscores
			// before searching.
			MoveNeighborDefinitions.Add("General", AdjacentFields);
			MoveNeighborDefinitions.Add("Rifle", AdjacentFields);
			MoveNeighborDefinitions.Add("Machine_Gun", AdjacentFields);
			MoveNeighborDefinitions.Add("Mortar", AdjacentFields);

			// Mortar and Machine_Gun have no range entry, so their lookup returns an empty list;
			// "Grenade" and "Missile" are kept here as range-only keys.
			RangeNeighborDefinitions.Add("General", AdjacentFields);
			RangeNeighborDefinitions.Add("Rifle", AdjacentFields);
			RangeNeighborDefinitions.Add("Grenade", AdjacentFields);
			RangeNeighborDefinitions.Add("Missile", AdjacentFields);
		}
		#endregion //Static Constructor

		#region Public Peoperties
		#region Events
		/// <summary>
		/// Event triggered when the object's property changes
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		#endregion //Events
		#region Game Properties
		public bool HasAttacked { get; set; }

		/// <summary>
		/// Flag signalize whether the piece has already moved in this turn
		/// </summary>
		public bool CanMove { get; set; }

		/// <summary>
		/// Flag signalize whether the piece has already turned in this turn 
		/// </summary>
		public bool CanTurn { get; set; }

		/// <summary>
		/// If true the piece is in process of attack.
		/// </summary>
		private bool isFighting;
		/// <summary>
		/// Raises a change notification on every set, even when the value is the same.
		/// </summary>
		public bool IsFighting
		{
			get
			{
				return isFighting;
			}
			set
			{
				isFighting = value;
				NotifyPropertyChanged("IsFighting");
			}
		}
		#endregion //Game Properties

		#region Rule Properties
		/// <summary>
		/// Gets or sets the Player whose piece the current object represents
		/// </summary>
		public Player Owner { get; set; }
		/// <summary>
		/// Gets or sets the field the current piece occupies
		/// </summary>
		public Field Field { get; set; }

		int offense;
		/// <summary>
		/// Gets or sets the Offense property of the piece
		/// </summary>
		public int Offense
		{
			get
			{
				return offense;
			}
			set
			{
				if (offense != value)
				{
					offense = value;
					NotifyPropertyChanged("Offense");
				}
			}
		}
		int defense;
		/// <summary>
		/// Gets or sets the Defense property of the piece
		/// </summary>
		public int Defense
		{
			get
			{
				return defense;
			}
			set
			{
				if (defense != value)
				{
					defense = value;
					NotifyPropertyChanged("Defense");
				}
			}
		}
		bool isDamaged;
		/// <summary>
		/// Gets or sets whether the piece is damaged
		/// </summary>
		public bool IsDamaged
		{
			get
			{
				return isDamaged;
			}
			set
			{
				if (isDamaged != value)
				{
					isDamaged = value;
					NotifyPropertyChanged("IsDamaged");
				}
			}
		}
		#endregion //Rule Properties

		#region Neighborhoods
		/// <summary>
		/// Gets or sets the neighborhood of the piece which in descendant classes will be used in GetMovingRange()
		/// </summary>
		public List<Point> MoveNeighbors { get; set; }
		/// <summary>
		/// Gets or sets the neighborhood of the piece which in descendant classes will be used in GetAttackRange()
		/// </summary>
		public List<Point> RangeNeighbors { get; set; }
		#endregion //Neighborhoods
		#region Graphic Properties
		/// <summary>
		/// Is the unit Selected for the Special Rule action?
		/// </summary>
		bool isSelected;
		public bool IsSelected
		{
			get { return isSelected; }
			set
			{
				if (isSelected != value)
				{
					isSelected = value;
					NotifyPropertyChanged("IsSelected");
				}
			}
		}
		/// <summary>
		/// Has the unit a direction?
		/// </summary>
		public bool HasDirection { get; set; }
		/// <summary>
		/// Gets or sets the Direction property of the piece.
		/// </summary>
		char direction;
		public char Direction
		{
			get
			{
				return direction;
			}
			set
			{
				direction = value;
				NotifyPropertyChanged("Direction");
			}
		}
		Brush brush;	// private owner's brush
		public Brush Brush
		{
			get
			{
				// With no brush of its own the piece takes the owner's brush, so Owner must be set
				// before this is read when no brush has been assigned.
				return brush != null ? brush : Owner.Brush;
			}
			set
			{
				if (brush != value)
				{
					brush = value;
					NotifyPropertyChanged("Brush");
				}
			}
		}
		#endregion
		#endregion //Public Properties
		#region Proxies
		/// <summary>
		/// These delegate to Field and throw if the piece has not been placed yet.
		/// </summary>
		public int Col { get { return Field.Col; } }
		public int Row { get { return Field.Row; } }
		#endregion //Proxies

		#region Public Static Methods
		/// <summary>
		/// Gets the neighborhood for a move.
		/// </summary>
		/// <param name="resourceName">Its name acording to the PieceResource</param>
		/// <returns>A List of type Point representing the neighborhood for a move for the piece with the provided resource name</returns>
		public static List<Point> GetMoveNeighborDefinitions(string resourceName)
		{
			// "Machine Gun" and "Machine_Gun" both map to the same key; an unknown name yields a
			// new empty list, never null.
			resourceName = resourceName.Replace(" ", "_");
			if (!MoveNeighborDefinitions.ContainsKey(resourceName))
				return new List<Point>();
			return MoveNeighborDefinitions[resourceName];
		}
		/// <summary>
		/// Gets the neighborhood for a shot.
		/// </summary>
		/// <param name="resourceName">Its name acording to the PieceResource</param>
		/// <returns>A List of type Point representing the neighborhood for a shot for the piece with the provided resource name</returns>
		public static List<Point> GetRangeNeighborDefinitions(string resourceName)
		{
			resourceName = resourceName.Replace(" ", "_");
			if (!RangeNeighborDefinitions.ContainsKey(resourceName))
				return new List<Point>();
			return RangeNeighborDefinitions[resourceName];
		}
		/// <summary>
		/// Gets the offense points for the piece
		/// </summary>
		/// <param name="resourceName">Its name acording to the PieceResource</param>
		/// <returns>An int representing the offense points of the piece</returns>
		public static int GetOffensePoints(string resourceName)
		{
			// Unlike the neighbourhood lookups, this switch does not normalise spaces, so
			// "Machine_Gun" falls to the default and scores 0, while "Machine Gun" scores 2.
			switch (resourceName)
			{
				case "General":
					return 1;
				case "Rifle":
					return 1;
				case "Machine Gun":
					return 2;
				default:
					return 0;
			}
		}
		/// <summary>
		/// Gets the defene points for the piece
		/// </summary>
		/// <param name="resourceName">Its name acording to the PieceResource</param>
		/// <returns>An int representing the defense points of the piece</returns>
		public static int GetDefensePoints(string resourceName)
		{
			// Same spelling rule as the offense points: only "Machine Gun" with a space gets 2.
			// Mortar defends with 1 but, lacking a case above, attacks with 0.
			switch (resourceName)
			{
				case "General":
					return 1;
				case "Rifle":
					return 1;
				case "Machine Gun":
					return 2;
				case "Mortar":
					return 1;
				default:
					return 0;
			}
		}
		#endregion //Public Static Methods
		#region Inherited methods
		/// <summary>
		/// Action of the piece when it is used. Do nothig in further implementations it should be overrided.
		/// </summary>
		public virtual void Effect()
		{ }
		#endregion //Inherited methods
		#region Public Methods
		/// <summary>
		/// Gets a list of type Field representing the moving range for the piece
		/// </summary>
		/// <param name="board">The Board to calculate range on</param>
		/// <returns>A List of type Field</returns>
		public List<Field> GetMovingRange(Board board)
		{
			var result = new List<Field>();

			// Fields off the board come back null and are skipped, and so are occupied fields;
			// MoveNeighbors must be set before this is called.
			foreach (var neigbor in MoveNeighbors)
			{
				var field = board.GetField(this.Col + (int)neigbor.X, this.Row + (int)neigbor.Y);
				if (field != null && field.IsEmpty)
				{
					result.Add(field);
				}
			}

			return result;
		}
		/// <summary>
		/// Gets a list of type Field representing the attack range for the piece
		/// </summary>
		/// <param name="board">The Board to calculate range on</param>
		/// <returns>A List of type Field</returns>
		public List<Field> GetAttackRange(Board board, bool allPieces = false)
		{
			var result = new List<Field>();
			// Any piece whose control Name starts with "Mac" uses the direction-based cone instead
			// of RangeNeighbors.
			if (Name.StartsWith("Mac"))
			{
				result = CalculateMachineGunRange(this, board);
			}
			else
			{
				foreach (var neigbor in RangeNeighbors)
				{
					var field = board.GetField(this.Col + (int)neigbor.X, this.Row + (int)neigbor.Y);
					// Empty fields are never returned. allPieces=true also includes friendly
					// pieces.
					if (field != null && field.Content != null)
					{
						if ((allPieces || (field.Content as Piece).Owner != this.Owner))
						{
							result.Add(field);
						}
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Determines whether there is enemy piece in the attack range for the piece
		/// </summary>
		/// <param name="piece">An enemy piece</param>
		/// <param name="board">The Board to calculate range on</param>
		/// <returns>Return true if the enemy piece is in the attack range of the piece</returns>
		public bool CanAttack(Piece piece, Board board)
		{
			var attackRange = GetAttackRange(board, false);
			// Matching is by coordinates, not by reference to the field.
			return attackRange.Any(x => x.Row == piece.Row && x.Col == piece.Col);
		}
		/// <summary>
		/// Moves the piece to the provided field
		/// </summary>
		/// <param name="field">The target field</param>
		public void MoveTo(Field field)
		{
			// The old field is cleared first so that a piece never appears on two fields. Moving
			// onto its own field still leaves that field holding the piece.
			if (this.Field != null)
			{
				this.Field.Content = null;
			}
			this.Field = field;
			field.Content = this;
		}
		#endregion //Public Methods
		#region Protected methods
		/// <summary>
		/// Notify the environment if a property of the current object has changed.
		/// </summary>
		/// <param name="propertyName">The provided name of the changed property in the current object.</param>
		protected void NotifyPropertyChanged(String propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
		#endregion //Protected methods
		#region Private static methods
		/// <summary>
		/// Private method to calculate the unique neighborhood of the Machine Gun
		/// </summary>
		/// <param name="piece">The machine gun piece</param>
		/// <param name="board">The game board</param>
		/// <returns>The fields holding enemy pieces in the machine gun's range</returns>
		static List<Field> CalculateMachineGunRange(Piece_old piece, Board board)
		{
			var result = new List<Field>();

			int row;
			int col;
			var player = piece.Owner;
			// The cone is three fields at distance 1 plus five at distance 2 in the facing
			// direction. For example, facing 'n' from (col 5, row 5) it covers cols 4-6 on row 4
			// and cols 3-7 on row 3. Any other direction character gives an empty range.
			switch (piece.Direction)
			{
				case 'n':
					row = piece.Row - 1;
					col = piece.Col - 1;
					for (; col <= piece.Col + 1; col++)
					{
						if (TryCanAttack(player, board, col, row))
						{
							result.Add(board.GetField(col, row));
						}
					}
					row = piece.Row - 2;
					col = piece.Col - 2;
					for (; col <= piece.Col + 2; col++)
					{
						if (TryCanAttack(player, board, col, row))
						{
							result.Add(board.GetField(col, row));
						}
					}
					break;
				case 's':
					row = piece.Row + 1;
					col = piece.Col - 1;
					for (; col <= piece.Col + 1; col++)
					{
						if (TryCanAttack(player, board, col, row))
						{
							result.Add(board.GetField(col, row));
						}
					}
					row = piece.Row + 2;
					col = piece.Col - 2;
					for (; col <= piece.Col + 2; col++)
					{
						if (TryCanAttack(player, board, col, row))
						{
							result.Add(board.GetField(col, row));
						}
					}
					break;
				// For 'w' and 'e' the loops walk rows along a fixed column, mirroring the 'n' and
				// 's' cases.
				case 'w':
					col = piece.Col - 1;
					row = piece.Row - 1;
					for (; row <= piece.Row + 1; row++)
					{
						if (TryCanAttack(player, board, col, row))
						{
							result.Add(board.GetField(col, row));
						}
					}
					col = piece.Col - 2;
					row = piece.Row - 2;
					for (; row <= piece.Row + 2; row++)
					{
						if (TryCanAttack(player, board, col, row))
						{
							result.Add(board.GetField(col, row));
						}
					}
					break;
				case 'e':
					col = piece.Col + 1;
					row = piece.Row - 1;
					for (; row <= piece.Row + 1; row++)
					{
						if (TryCanAttack(player, board, col, row))
						{
							result.Add(board.GetField(col, row));
						}
					}
					col = piece.Col + 2;
					row = piece.Row - 2;
					for (; row <= piece.Row + 2; row++)
					{
						if (TryCanAttack(player, board, col, row))
						{
							result.Add(board.GetField(col, row));
						}
					}
					break;
				default:
					break;
			}

			return result;
		}
		/// <summary>
		/// Checks whether the field holds an enemy piece that can be attacked.
		/// </summary>
		/// <param name="player">The player</param>
		/// <param name="board">The game board</param>
		/// <param name="col">Column in the game board</param>
		/// <param name="row">Row in the game board</param>
		/// <returns>True if the field holds a piece of another player</returns>
		static bool TryCanAttack(Player player, Board board, int col, int row)
		{
			// The field must exist, be occupied, and hold a piece owned by a different player.
			var field = board.GetField(col, row);
			return  field != null && !field.IsEmpty &&
					 !((field.Content as Piece).Owner == player);
		}
	}
	#endregion //Private static methods

}
