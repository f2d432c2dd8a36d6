/*
 * Holds one board unit's stats and UI-bound state, raising PropertyChanged for the bindable
 * properties. A static constructor builds shared tables that map a unit name to relative (column,
 * row) offsets for moving and for range; each piece receives its own lists from these tables when
 * it is created. The range methods add those offsets to the piece's Col and Row, which are read
 * through its Field, so a piece must stand on a field before any range query. The machine gun
 * ignores the offset tables and derives its attack range from its facing. MoveTo keeps Piece.Field
 * and Field.Content pointing at each other.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;

namespace NewEC
{
    public class Piece : INotifyPropertyChanged
    {
        #region fields

        /// <summary>
        /// Eight offsets around a center. The same list object is stored under several keys and
        /// handed out directly by the getters, so every piece using one of those names shares it
        /// and must not modify it.
        /// </summary>
        private static List<Point> AdjacentFields;
        /// <summary>
        /// Keys use underscores instead of spaces; the getters convert a name such as "Machine Gun"
        /// to "Machine_Gun" before the lookup.
        /// </summary>
        private static Dictionary<string, List<Point>> MoveNeighborDefinitions;
        private static Dictionary<string, List<Point>> RangeNeighborDefinitions;

        /// <summary>
        /// '0' is not one of 'n', 'e', 's' or 'w', so a machine gun whose direction was never set
        /// matches no case in CalculateMachineGunRange and gets an empty attack range.
        /// </summary>
        private char direction = '0';
        private bool isFighting;
        private BitmapSource image;
        private string name;
        private int offense;
        private int defense;
        private bool isDamaged;
        private bool isSelected;
        private Brush brush;

        #endregion

        static Piece()
        {
        // X is added to the column and Y to the row, as consumed by GetMovingRange and
        // GetAttackRange.
        AdjacentFields = new List<Point>()
            {new Point(-1,-1), new Point(-1,0), new Point(-1,1), new Point(0,1),
             new Point(1,-1), new Point(1,0), new Point(1,1), new Point(0,-1)};

        MoveNeighborDefinitions = new Dictionary<string, List<Point>>();
        RangeNeighborDefinitions = new Dictionary<string, List<Point>>();
        
        MoveNeighborDefinitions.Add("General", AdjacentFields);
        MoveNeighborDefinitions.Add("Rifle", AdjacentFields);
        MoveNeighborDefinitions.Add("Machine_Gun", AdjacentFields);
        MoveNeighborDefinitions.Add("Mortar", AdjacentFields);

        RangeNeighborDefinitions.Add("General", AdjacentFields);
        RangeNeighborDefinitions.Add("Rifle", AdjacentFields);
        RangeNeighborDefinitions.Add("Grenade", AdjacentFields);
        RangeNeighborDefinitions.Add("Missile", AdjacentFields);
        // With radius 2 the range is the 5x5 square minus the center, which is 24 offsets.
        RangeNeighborDefinitions.Add("Mustard_Gas", GetAdjacentFields(2));
        }

        /// <summary>
        /// Builds every offset in the (2r+1)x(2r+1) square except the center. Radius 1 yields the
        /// same 8 offsets as AdjacentFields in a different order. Radius 0 or a negative radius
        /// yields an empty list.
        /// </summary>
        public static List<Point> GetAdjacentFields(int radius)
        {
            List<Point> adjacentFields = new List<Point>();
            for (int i = -radius; i <= radius; i++)
            {
                for (int k = -radius; k <= radius; k++)
                {
                    if (i != 0 || k != 0) // eliminating dead center
                        adjacentFields.Add(new Point(i, k));
                }
            }
            return adjacentFields;
        }

        public static List<Point> GetMoveNeighborDefinitions(string resourceName)
        {
            resourceName = resourceName.Replace(" ", "_");
            // A name with no entry gets a fresh empty list, so such a piece can never move.
            if (!MoveNeighborDefinitions.ContainsKey(resourceName))
                return new List<Point>(); // empty list

            return MoveNeighborDefinitions[resourceName];
        }

        public static List<Point> GetRangeNeighborDefinitions(string resourceName)
        {
            resourceName = resourceName.Replace(" ", "_");
            // A name with no entry gets an empty list, so, unless it is a machine gun, the piece
            // can attack nothing.
            if (!RangeNeighborDefinitions.ContainsKey(resourceName))
                return new List<Point>(); // empty list

            return RangeNeighborDefinitions[resourceName];
        }

        /// <summary>
        /// Matches exact names that contain spaces, with no underscore conversion, and any other
        /// name scores 0. For example, "Mortar" gets 0 offense here but 1 defense below.
        /// </summary>
        public static int GetOffensePoints(string resourceName)
        {
            switch (resourceName)
            {
                case "General": return 1;
                case "Rifle": return 1;
                case "Machine Gun": return 2;
            }
            return 0;
        }

        public static int GetDefensePoints(string resourceName)
        {
            switch (resourceName)
            {
                case "General": return 1;
                case "Rifle": return 1;
                case "Machine Gun": return 2;
                case "Mortar": return 1;
            }
            return 0;
        }

        #region properties

        public bool JustPlaced { get; set; }

        public bool HasAttacked { get; set; }

        /// <summary>
        /// Together with CanTurn, HasAttacked and JustPlaced, this is a per-turn flag that
        /// Activator.RestoreCapabilities resets at each turn start.
        /// </summary>
        public bool CanMove { get; set; }

        public bool CanTurn { get; set; }

        public bool IsFighting { get { return isFighting; }
                                 set 
                                 {
                                    isFighting = value;
                                    NotifyPropertyChanged("IsFighting");
                                 } 
        }

        public BitmapSource Image { get { return image; }
                                    set 
                                    {
                                        image = value;
                                        NotifyPropertyChanged("Image");
                                    } 
        }

        public string Name { get { return name; }
                             set 
                             {
                                name = value;
                                NotifyPropertyChanged("Name");
                             }
            
        }

        public string ResourceName { get; set; }

        public Player Owner { get; set; }

        public Field Field {get; set; }

        public int Offense 
        { 
            get { return offense; }
            set 
            { 
                if (offense != value) 
                { 
                    offense = value;
                    NotifyPropertyChanged("Offense");
                } 
            } 
        }

        public int Defense 
        { 
            get { return defense; } 
            set 
            { 
                if (defense != value)
                {
                    defense = value;
                    NotifyPropertyChanged("Defense");
                }
            } 
        }

        public bool IsDamaged { get { return isDamaged; }
                                set 
                                { 
                                    isDamaged = value;
                                    NotifyPropertyChanged("IsDamaged");
                                }
        }

        /// <summary>
        /// Raises a notification only on a real change, so setting the same value twice fires no
        /// event.
        /// </summary>
        public bool IsSelected { get { return isSelected; }
                                 set 
                                 {
                                    if (isSelected != value)
                                    {
                                        isSelected = value;
                                        NotifyPropertyChanged("IsSelected");
                                    }
                                 }
        }

        public bool HasDirection { get; set; }

        public char Direction { get { return direction; }
                                set
                                {
                                    direction = value;
                                    NotifyPropertyChanged("Direction");
                                }
        }

        public List<Point> MoveNeighbors { get; set; }

        public List<Point> RangeNeighbors { get; set; }

        /// <summary>
        /// When no brush of its own is set, the owner's brush is returned, which needs Owner to be
        /// non-null. Assigning null restores that fallback.
        /// </summary>
        public Brush Brush { get { return brush ?? Owner.Brush; }
                             set
                             {
                                if (brush != value)
                                {
                                    brush = value;
                                    NotifyPropertyChanged("Brush");
                                }
                             }
        }
       
        /// <summary>
        /// Both coordinates are read through Field, so reading them on an unplaced piece throws.
        /// </summary>
        public int Col { get { return this.Field.Col;} }
        
        public int Row { get { return this.Field.Row;} }

        #endregion

        #region methods

        public virtual void Effect()
        { }

        // for move
        public List<Field> GetMovingRange(Board board)
        {
            // Keeps only fields that GetField returns and that are empty. For example, a piece at
            // column 2, row 3 with offset (1,-1) checks column 3, row 2.
            List<Field> movingRange = new List<Field>();
            Field field;

            foreach (Point p in MoveNeighbors)
            {
                field = board.GetField(this.Col + (int)p.X, this.Row + (int)p.Y);

                if (field != null && field.IsEmpty)
                    movingRange.Add(field);
            }
            return movingRange;
        }

        // for attack
        public List<Field> GetAttackRange(Board board, bool allPieces = false)
        {
            // Machine guns take a separate path that ignores both RangeNeighbors and allPieces.
            // Name holds the first three letters of the resource name, so the "Mac" prefix
            // identifies them.
            List<Field> attackRange = new List<Field>();

            if (this.Name.StartsWith("Mac"))
            {
                attackRange = CalculateMachineGunRange(this, board);
            }
            else
            {
                Field field;

                foreach (Point p in RangeNeighbors)
                {
                    field = board.GetField(this.Col + (int)p.X, this.Row + (int)p.Y);

                    // Any non-null Content is treated as a Piece. With allPieces true, the piece's
                    // own side is included as well.
                    if (field != null && field.Content != null)
                    {
                        if (allPieces || (field.Content as Piece).Owner != this.Owner)  // own pieces aren't authorized
                            attackRange.Add(field);
                    }
                }
            }
            return attackRange;
        }

        // is a certain piece in a piece's area of attack?
        public bool CanAttack(Piece piece, Board board)
        {
            // Calls GetAttackRange with allPieces false, so a piece of the same owner is never
            // attackable.
            List<Field> attackRange = GetAttackRange(board);

            // Compares board coordinates rather than object references.
            return attackRange.Any(x => x.Row == piece.Row && x.Col == piece.Col);
        }

        public void MoveTo(Field field)
        {
            // The old field is cleared first so that it reports empty afterwards. Moving onto the
            // current field still works because Content is set again afterwards. The target field
            // must not be null.
            if (this.Field != null)
                this.Field.Content = null;

            this.Field = field;
            field.Content = this;
        }

        /// <summary>
        /// At most 8 fields: 3 in the row or column directly ahead, and 5 in the next one, each
        /// spanning one extra field per side. For example, a piece facing 'n' at column 4, row 5
        /// checks row 4 at columns 3 to 5, then row 3 at columns 2 to 6.
        /// </summary>
        private static List<Field> CalculateMachineGunRange(Piece piece, Board board)
        {
            // the machine gun attacks fields 1 and 2 steps away in its direction
            List<Field> attackRange = new List<Field>();

            int row;
            int col;
            //						N
            //	 X	x x x X		W       E
            //	x o o o x		 S
            //	x o s o x
            //	x o o o x
            //   X x x x X
            Player myPlayer = piece.Owner;

            // North and west decrease the row or column, south and east increase it. Any other
            // direction value leaves the list empty.
            switch (piece.Direction)
            {
                case 'n': // north
                    row = piece.Row - 1;
                    for (col = piece.Col - 1; col <= piece.Col + 1; col++)
                    {
                        if (TryCanAttack(myPlayer, board, col, row))
                        {
                            attackRange.Add(board.GetField(col, row));
                        }
                    }
                    row = piece.Row - 2;
                    for (col = piece.Col - 2; col <= piece.Col + 2; col++)
                    {
                        if (TryCanAttack(myPlayer, board, col, row))
                        {
                            attackRange.Add(board.GetField(col, row));
                        }
                    }
                    break;


                // Mirrors north, with rows counting upward from the piece.
                case 's': // south
                    row = piece.Row + 1;
                    for (col = piece.Col - 1; col <= piece.Col + 1; col++)
                    {
                        if (TryCanAttack(myPlayer, board, col, row))
                        {
                            attackRange.Add(board.GetField(col, row));
                        }
                    }
                    row = piece.Row + 2;
                    for (col = piece.Col - 2; col <= piece.Col + 2; col++)
                    {
                        if (TryCanAttack(myPlayer, board, col, row))
                        {
                            attackRange.Add(board.GetField(col, row));
                        }
                    }

                    break;


                // The same pattern turned sideways: the column is fixed and the rows vary.
                case 'w': // west
                    col = piece.Col - 1;
                    for (row = piece.Row - 1; row <= piece.Row + 1; row++)
                    {
                        if (TryCanAttack(myPlayer, board, col, row))
                        {
                            attackRange.Add(board.GetField(col, row));
                        }
                    }
                    col = piece.Col - 2;
                    for (row = piece.Row - 2; row <= piece.Row + 2; row++)
                    {
                        if (TryCanAttack(myPlayer, board, col, row))
                        {
                            attackRange.Add(board.GetField(col, row));
                        }
                    }

                    break;


                case 'e': // east
                    col = piece.Col + 1;
                    for (row = piece.Row - 1; row <= piece.Row + 1; row++)
                    {
                        if (TryCanAttack(myPlayer, board, col, row))
                        {
                            attackRange.Add(board.GetField(col, row));
                        }
                    }
                    col = piece.Col + 2;
                    for (row = piece.Row - 2; row <= piece.Row + 2; row++)
                    {
                        if (TryCanAttack(myPlayer, board, col, row))
                        {
                            attackRange.Add(board.GetField(col, row));
                        }
                    }

                    break;
            }

            return attackRange;
        }

        // helper method for  MachineGunRange
        private static bool TryCanAttack(Player player, Board board, int col, int row)
        {
            // IsEmpty is checked before the cast, so Content is never dereferenced on an empty
            // field. The result is true only for an existing field holding another owner's piece.
            Field field = board.GetField(col, row);
            return field != null && !field.IsEmpty && !((field.Content as Piece).Owner == player);
        }

        #endregion

        #region inotify

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Listeners bind by property name, so each name passed here must match the property's
        /// actual name.
        /// </summary>
        protected void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName)); // tell listener(s) something changed
        }

        #endregion

    }
}
