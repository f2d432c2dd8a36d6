/*
 * Runs one game: it resets the shared Activator, registers itself and two Player objects, and
 * gives both players player_ResultAvailable as the callback for when their dice finish. That
 * handler waits for both dice results, then either settles the fight or hands out new dice.
 * Restart prepares the board, loads a named configuration, optionally applies test positions,
 * paints the board gradient and starts the game. The game-start callback sets the dirty flag,
 * which decides whether saving is allowed and whether quitting asks to save. Closing the window
 * autosaves and shows the main menu again.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace NewEC
{
    public partial class GameWindow : Window
    {
        /// <summary>
        /// Set through the callback passed to Activator.StartGame and cleared only after a save
        /// under a chosen name; SaveGameDialog refuses to run while it is false.
        /// </summary>
        private bool dirty;
        
        public Activator Activator { get { return NewEC.Activator.Instance; } }

        public Player Player1 { get; set; }
        public Player Player2 { get; set; }
        
        public GameWindow(Window mainMenu)
        {
            // The Activator is a singleton, so it is reset and pointed at this window before the
            // players and board are set up.
            Activator.Reset();
            Activator.GameWindow = this;
            // Both players share one handler, which acts only once both DiceResult values are
            // positive, so only the second player to finish rolling triggers the outcome.
            Player1 = new Player
            {
                ResultAvailable = player_ResultAvailable,
            };
            Player2 = new Player
            {
                ResultAvailable = player_ResultAvailable,
            };
            DataContext = this;

            InitializeComponent();
            // On game over the game restarts with an empty configuration name while keeping the
            // players' names.
            Activator.OnGameOver = () => { Restart("", true); };
            // On closing, the board is saved under a fixed autosave name and control goes back to
            // the menu window passed in.
            Closing += (s,e) =>
            {
                DataManager.SaveGame(board, Activator.Player, Activator.Opponent, "lastGame (autosave)");
                // lets the shared resource controls go, so that the next game can show them
                DataContext = null;
                mainMenu.Show();
            };
        }
        
        public void Restart(string configName, bool preservePlayerNames = false, BoardConfiguration testConfig = null)
        {
            // The board must be ready before LoadGame fills it, and test positions are applied
            // after loading so they replace the loaded layout.
            InitializeBoardAndPlayers();
            DataManager.LoadGame(board, Player1, Player2, preservePlayerNames, configName);
            if(testConfig != null)
                TestPositions.Set(board, Player1, Player2, testConfig);

            // Runs after loading because it reads each player's StartingRow and Color.
            SetVariableBrush();

            Activator.StartGame(Player1, Player2, () => dirty = true);
        }

        private void SetVariableBrush()
        {
            // If Player1.StartingRow is 0, Player1 is on top; in every other case Player2 is on
            // top, whatever its row.
            var topPlayer = Player1.StartingRow == 0 ? Player1 : Player2;
            var bottomPlayer = topPlayer == Player1 ? Player2 : Player1;

            // Alpha 156 out of 255 keeps the board colours partly see-through.
            var topCol = Color.FromArgb(156, topPlayer.Color.R, topPlayer.Color.G, topPlayer.Color.B);
            var botCol = Color.FromArgb(156, bottomPlayer.Color.R, bottomPlayer.Color.G, bottomPlayer.Color.B);


            // at 90 degrees the start colour is at the top
            board.Background = new LinearGradientBrush(
                topCol,
                botCol,
                90);
        }


        private void InitializeBoardAndPlayers()
        {
            // On the first call the board is only handed to the Activator; on later calls with the
            // same board, both players and every field are reset instead.
            if (Activator.Board == board)
            {
                Player1.Restart();
                Player2.Restart();
                ClearBoard();

            }
            else
               Activator.Board = board;
        }

        private void ClearBoard()
        {
            // Every child of the board must be a Field, because the foreach casts each one.
            foreach (Field f in board.Children)
            {
                f.Content = null;
                f.IsSelected = f.IsMarked = f.HasTrench = false;
            }
        }

        


        /// <summary>
        /// Called by whichever player finishes rolling; it does nothing until both results are
        /// above zero, so the first player to finish returns without effect.
        /// </summary>
        private void player_ResultAvailable(Player player)
        {

            // battle! calculate result!
            var attacker = Activator.Player;
            var defender = Activator.Opponent;

            if (attacker.DiceResult > 0 && defender.DiceResult > 0)
            {
                // Results may be changed here for damaged pieces, so the comparison below uses the
                // corrected values.
                Rules.CorrectDiceResultForDamagedPiece(attacker, defender);

                if (attacker.DiceResult != defender.DiceResult)
                {
                    // win
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // Smallest row among the fighting pieces of both sides, used to place the
                        // message; Min needs at least one fighting piece.
                        int minRow = (from x in attacker.Pieces.Where(x => x.IsFighting).Concat(defender.Pieces.Where(x => x.IsFighting))
                                      select x.Row).Min();

                        var loc = CalculateLocation(minRow);

                        ECMessage.Show("War Ends! " +
                            (attacker.DiceResult > defender.DiceResult
                            ? attacker.Name + " wins with " + attacker.DiceResult.ToString() + " to " + defender.DiceResult.ToString() + "!!!"
                            : defender.Name + " wins with " + defender.DiceResult.ToString() + " to " + attacker.DiceResult.ToString() + "!!!"), loc.X, loc.Y);

                        // The argument is true when the attacker wins; if the call returns false,
                        // the sacrifice text is moved, for example row 3 gives a top margin of
                        // 3*60-100 = 80.
                        if (!Activator.ComputeFightResult(attacker.DiceResult > defender.DiceResult))
                        {
                            tbSacrifice.Margin = new Thickness(0,minRow * 60 - 100, 0, 0);
                        }
                    }));
                }
                else
                {
                    // draw = repeat!
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        int minRow = (from x in attacker.Pieces.Where(x => x.IsFighting).Concat(defender.Pieces.Where(x => x.IsFighting))
                                      select x.Row).Min();

                        var loc = CalculateLocation(minRow);

                        ECMessage.Show("War undecided! Click dice again!", loc.X, loc.Y);
                        
                        // A tie clears both results before new dice are handed out, so the next
                        // battle waits for both players to roll again; the attacker gets offense
                        // points as dice and the defender gets defense points.
                        attacker.DiceResult = defender.DiceResult = 0;
                        attacker.GiveDice(Activator.TotalOffensePoints);
                        defender.GiveDice(Activator.TotalDefensePoints);
                    }));
                }
            }
        }

        private Point CalculateLocation(int minRow)
        {
            // When the window is maximized, its Left and Top are ignored and 0 is used.
            var leftscreen = WindowState == WindowState.Maximized ? 0 : this.Left;
            // Horizontal position is the view's screen centre shifted 180 to the left.
            var xx = leftscreen + vb.ActualLeft(this) + vb.ActualWidth / 2 - 180;
            var topscreen = WindowState == WindowState.Maximized ? 0 : this.Top;
            // With a 720-high view each row is 60, so row 5 gives 300-240 = 60 plus the view's top,
            // never below 0.
            double deltay = vb.ActualHeight / Board.NumberOfRows;
            var yy = Math.Max(0,
                topscreen + vb.ActualTop(this) + minRow * deltay - 240);
            return new Point(xx, yy);
        }
        
        private void OnKey(object sender, KeyEventArgs e)
        {

        }

        private void OnRightMouseButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void OnClickWST(object sender, RoutedEventArgs e)
        {
            DataManager.LoadWST();
        }

        private void SaveGameDialog()
        {
            // With no changes since the start or the last save, an error is shown and no dialog
            // opens.
            if (!dirty)
            {
                CenteredMessage.ShowErrorMessage("Game has been saved already!", this);
                return;
            }

            var d = new SaveConfigurationDialog();
            d.ShowDialog();
            // The name is read from a static property after the modal dialog closes; null or empty
            // counts as cancelled and leaves dirty set.
            string configname = SaveConfigurationDialog.Result;
            if (!string.IsNullOrEmpty(configname))
            {
                DataManager.SaveGame(board, Activator.Player, Activator.Opponent, configname);
                dirty = false;
            }
        }

        private void OnClickSave(object sender, RoutedEventArgs e)
        {
            SaveGameDialog();
        }


        private void OnClickQuit(object sender, RoutedEventArgs e)
        {
            // The save prompt appears only when the game is dirty; the window closes whatever the
            // answer, and closing still runs the autosave.
            if (dirty)
            {
                var result = CenteredMessage.ShowYesNoMessage("Save Game?", this);
                if (result == true)
                {
                    SaveGameDialog();
                }
            }
            Close();
        }
    }
}
