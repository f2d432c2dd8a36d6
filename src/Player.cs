/*
 * Models one player: a General piece created once and kept across restarts, the list of pieces,
 * limited resources rebuilt on each Restart, a list of unlimited resources, money, lives and dice.
 * GiveDice creates the dice for one battle and listens for each roll; when every die has landed,
 * the highest outcome becomes DiceResult, the best die is highlighted and ResultAvailable is
 * called. Setting SolidBrush works out Color and the gradient brushes from it. Only Lives, Money
 * and LimitedResources raise PropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;

namespace NewEC
{
    public class Player : INotifyPropertyChanged
    {
        /// <summary>
        /// Set by GiveDice and lowered by one each time a die finishes rolling; the result is
        /// reported when it reaches zero.
        /// </summary>
        private int diceRollsLeft;

        public List<Piece> Pieces = new List<Piece>();

        /// <summary>
        /// The same General object is put back into Pieces on every Restart, and Row and Col read
        /// its position.
        /// </summary>
        public Piece General;

        /// <summary>
        /// Filtered once when the player is created; Restart only clears their IsSelected flags and
        /// does not rebuild them.
        /// </summary>
        private List<Resource> unLimitedResources =
            (from x in Resource.ECResources where !x.IsLimited select x).ToList();

        public Player()
        {
            // The General has to exist before Restart runs, because Restart adds it back to
            // Pieces.
            General = new Piece
            {
                Owner = this,
                ResourceName = "General",
                Name = "General",
                Image = ImageDictionary.Instance["General"],
                MoveNeighbors = Piece.GetMoveNeighborDefinitions("General"),
                RangeNeighbors = Piece.GetRangeNeighborDefinitions("General"),
                Offense = Piece.GetOffensePoints("General"),
                Defense = Piece.GetDefensePoints("General")
            };
            Pieces.Add(General);
            Dice = new ObservableCollection<Dice>();
            Restart();
        }

        public void Restart()
        {
            IsWinning = false;
            HasMortar = HasRifle = false;
            Pieces.Clear();
            Pieces.Add(General);
            // Each limited resource is rebuilt with new Resource(x), giving this player its own
            // objects for every game.
            LimitedResources = new List<Resource>();
            (from x in Resource.ECResources where x.IsLimited select x).ToList()
                .ForEach(x => LimitedResources.Add(new Resource(x)));
            // The LimitedResources setter does not raise a notification, so the change is
            // announced here.
            NotifyPropertyChanged("LimitedResources");
            UnlimitedResources.ForEach(x => x.IsSelected = false);
        }


        public ObservableCollection<Dice> Dice { get; private set; }
        public List<Resource> LimitedResources { get; set; }
        
        public List<Resource> UnlimitedResources
        {
            get { return unLimitedResources; }
        }
        
        public List<Resource> Resources
        {
            // Builds a new list on every read, unlimited resources first; changing that list does
            // not change the player.
            get { return UnlimitedResources.Concat(LimitedResources).ToList(); }
        }

        public bool IsWinning { get; set; }

        public int DiceResult { get; set; }

        public Dice BestDice { get; set; }

        /// <summary>
        /// At which row does this player start?
        /// </summary>
        public int StartingRow { get; set; }

        public bool CanPlace { get; set; }
        public bool HasMortar { get; set; }
        public bool HasRifle { get; set; }
        public string Name { get; set; }
        public int Col { get { return General.Col; } }
        public int Row { get { return General.Row; } }

        private SolidColorBrush solidBrush;
        public SolidColorBrush SolidBrush
        {
            get
            {
                return solidBrush;
            }
            set
            {
                solidBrush = value;
                Color = value.Color;
                // Vertical gradient from a lighter tint (Util.Lighter with 12) at the top down to
                // the base colour.
                Brush = new LinearGradientBrush(
                    Util.Lighter(Color, 12),
                    Color,
                    90);

                var transparentCol = Color.FromArgb(128, Color.R, Color.G, Color.B);
                // The transparent stop sits at offset 2.5, beyond the edge, so at the edge (offset
                // 1) the colour has moved only 1/2.5 = 40% of the way to transparent.
                FightingBrush = new RadialGradientBrush()
                {
                    GradientStops = new GradientStopCollection()
                    {
                        new GradientStop(Util.Darker(Color, 2), 0),
                        new GradientStop(Colors.Transparent, 2.5)
                    }
                };
            }
        }

        public Brush Brush { get; private set; }
        public Color Color { get; private set; }
        public Brush FightingBrush { get; private set; }

        private int lives;
        public int Lives
        {
            get { return lives; }
            set
            {
                // Raises the notification only when the value actually changes.
                if (lives != value)
                {
                    lives = value;
                    NotifyPropertyChanged("Lives");
                }
            }
        }

        private int money;
        public int Money
        {
            get { return money; }
            set
            {
                if (money != value)
                {
                    money = value;
                    NotifyPropertyChanged("Money");
                }
            }
        }

        /// <summary>
        /// If dice battle occurs, this action will be invoked after dices are rolled
        /// </summary>
        public Action<Player> ResultAvailable { get; set; }

        public Resource GetResource(string resourceName)
        {
            // Limited resources are searched first, so a name found in both lists returns the
            // limited one; returns null if neither list has it.
            return LimitedResources.FirstOrDefault(x => x.Name == resourceName) ??
                UnlimitedResources.FirstOrDefault(x => x.Name == resourceName);
        }

        public void GiveDice(int num)
        {
            // Removes the previous dice and clears the last result; for example, GiveDice(3) makes
            // three 60x60 dice and reports after the third one lands.
            Dice.Clear();
            diceRollsLeft = num;
            DiceResult = 0;
            for (int c = 0; c < num; c++)
            {
                var d = new Dice();
                d.DotBrush = Brush;
                d.Width = d.Height = 60;
                Dice.Add(d);
                d.RollDiceCompleted += d_RollDiceCompleted; // handle result
            }
        }

        /// <summary>
        /// This method will be called on fight time, after each roll of each dice.
        /// </summary>
        void d_RollDiceCompleted(object sender, EventArgs e)
        {
            var d = sender as Dice;

            // A strictly greater test means that on a tie the die that finished first stays
            // BestDice.
            if (d.Outcome > DiceResult)
            {
                DiceResult = d.Outcome;
                BestDice = d;
            }

            diceRollsLeft--;
            if (diceRollsLeft == 0)
            {
                BestDice.CubeBrush = Brushes.Yellow;
                // finished rolling! invoke result action available!
                if (ResultAvailable != null)
                    ResultAvailable(this);
            }

            // Each die is disabled after its own roll, whether or not it was the last one.
            d.CanRollDice = false; // no more clicking on this dice
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
