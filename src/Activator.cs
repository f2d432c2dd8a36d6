using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.ComponentModel;

namespace NewEC
{
    /// <summary>
    /// Singleton that turns clicks on fields and resources into one pending action (place, move or
    /// attack), shown to the UI through ActivationMessage, IsReady and the Ok/Cancel/Done commands.
    /// </summary>
    public class Activator : INotifyPropertyChanged
    {
        private enum State { None, Place, Move, Attack, GameOver };

        static private Activator instance = new Activator();
        static public Activator Instance { get { return instance; } }

        /// <summary>
        /// Replaces the shared instance; anything still holding the old one, such as a binding to
        /// Instance or an event subscription, keeps talking to the discarded object.
        /// </summary>
        static public void Reset()
        {
			instance = new Activator();
		}
        private Activator() { }
        
        public GameWindow GameWindow { get; set; }

        public Action OnGameOver { get; set; }

        private Action OnTurnChange { get; set; }

        private State state;
        private Piece sPiece;
        private Field sField;
        private Piece opPiece;
        private Resource sResource;
        private string activationMessage;
        private bool isReady;
        private bool isFighting;
        private bool isWaitingForLoserToChoose;
        private int totalOffensePoints;
        private int totalDefensePoints;

        public string ActivationMessage
        {
            get { return activationMessage; }
            set
            {
                if (activationMessage != value)
                {
                    activationMessage = value;
                    NotifyPropertyChanged("ActivationMessage");
                }
            }
        }

        public bool IsReady
        {
            get { return isReady; }
            set
            {
                if (isReady != value)
                {
                    isReady = value;
                    NotifyPropertyChanged("IsReady");
                }
            }
        }

        public bool IsFighting
        {
            get { return isFighting; }
            set
            {
                // Notifies even when the value is unchanged, so bindings refresh on every
                // assignment.
                isFighting = value;
                NotifyPropertyChanged("IsFighting");
            }
        }

        public bool IsWaitingForLoserToChoose
        {
            get { return isWaitingForLoserToChoose; }
            set
            {
                isWaitingForLoserToChoose = value;
                NotifyPropertyChanged("IsWaitingForLoserToChoose");
            }
        }

        public int TotalOffensePoints
        {
            get { return totalOffensePoints; }
            set
            {
                totalOffensePoints = value;
                NotifyPropertyChanged("TotalOffensePoints");
        }
    }

        public int TotalDefensePoints
        {
            get { return totalDefensePoints; }
            set
            {
                totalDefensePoints = value;
                NotifyPropertyChanged("TotalDefensePoints");
            }
        }

        /// <summary>
        /// Player is whoever is on turn; ChangePlayerTurn swaps Player and Opponent, so both always
        /// refer to the current turn's roles.
        /// </summary>
        public Player Player { get; set; }

        public Player Opponent { get; set; }

        public Board Board { get; set; }
        
        // solves problem which field should be selected
        private void UnSelect(object oldItem)
        {
            if (oldItem != null)
            {
                if (oldItem is Piece)
                    (oldItem as Piece).Field.IsSelected = false;
                else
                    (oldItem as ClickableContentControl).IsSelected = false;
            }
        }

        private void Select(object item)
        {
            if (item != null)
            {
                if (item is Piece)
                    (item as Piece).Field.IsSelected = true;
                else
                    (item as ClickableContentControl).IsSelected = true;
            }
        }

        // if the selected piece is turnable, the turn pad is hidden
        private void HideTurnPad()
        {
            if (sPiece != null && sPiece.Field.TurnPadVisible == true)
            {
                sPiece.Field.TurnPadVisible = false;
                sPiece.Field.IsTurnable = false;
            }
        }

        // was piece allowed to attack, should not be any more
        private void UnMarkAttackRange(Piece piece, Board board)
        {
            if (piece != null)
            {
                List<Field> attackRange = piece.GetAttackRange(board, false);
                foreach (var item in attackRange)
                {
                    item.IsMarked = false;
                }
            }
        }

        // is the selected field/source/piece interesting for activation?
        // if so, activation is ready
        public void UpdateSelection(ClickableContentControl item)
        {
            Field field = item as Field;

            // While the loser is choosing, any click is taken as the chosen piece; a click on a
            // Resource or an empty field gives RemoveOrDamage a null piece.
            if (IsWaitingForLoserToChoose)
            {
                Rules.RemoveOrDamage((item as Field).Content as Piece);
                CleanupAfterFight();
                return;
            }

            // if another piece is selected, the turn pad and attack range of the selected piece are hidden
            if (field == null || field.Content != sPiece)
            {
                HideTurnPad();
                UnMarkAttackRange(sPiece, Board);
            }

            // if (empty) field is clicked the field is selected, otherwise the selection is freed
            if (item is Field && (item as Field).IsEmpty)
            {
                Field clickedField = item as Field;

                // where was something selected
                UnSelect(sField);

                // if opponents piece is selected and an empty field is clicked the selection is freed
                UnSelect(opPiece);
                opPiece = null;

                // if the same empty field is clicked, the selection is freed, otherwise the selected field is selected
                sField = (sField == clickedField) ? null : clickedField;
                Select(sField);
            }
            // if own piece is selected
            else if (item is Field && ((item as Field).Content as Piece).Owner == Player)
            {
                Piece piece = (item as Field).Content as Piece;

                // selecting an own piece frees a selected resource and a selected field

                UnSelect(sResource);
                sResource = null;

                UnSelect(sField);
                sField = null;

                UnSelect(sPiece);
                sPiece = piece;
                Select(sPiece);

                // check if free selected own piece can attack selected opponents piece, if not the selection is freed  
                if (opPiece != null && !sPiece.CanAttack(opPiece, Board))
                {
                    UnSelect(opPiece);
                    opPiece = null;
                }

                // Only empty fields are unmarked; marks on pieces stay, because MarkAttackRange
                // sets them on occupied fields.
                UnMarkEmptyFields();

                // computing mark ability (range of selectable, but unmarked, fields), range for movement and attack
                Rules.MarkMovingRange(sPiece, Board);
                Rules.MarkAttackRange(sPiece, Board);

                // if the selected piece is turnable, the turn pad is made visible
                if (sPiece.CanTurn)
                {
                    sPiece.Field.TurnPadVisible = true;
                }
            }
            // if opponent piece is selected
            else if (item is Field && ((item as Field).Content as Piece).Owner == Opponent)
            {
                Piece piece = (item as Field).Content as Piece;

                UnSelect(sResource);
                sResource = null;

                UnSelect(opPiece);

                // if nothing of my pieces is selected, Status = Attack can't happen.
                UnSelect(sField);
                sField = null;

                // Clicking the same opponent piece twice clears the selection.
                opPiece = (opPiece == piece) ? null : piece;
                Select(opPiece);
            }
            // if resource is selected
            else
            {
                Resource clickedResource = item as Resource;

                // free my piece and opponent piece
                UnSelect(sPiece);
                UnSelect(opPiece);

                UnSelect(sResource);

                // sPiece is nulled without HideTurnPad here; that was already done at the top
                // because the item is not a Field.
                sPiece = opPiece = null;

                // Clicking the same resource twice clears the selection.
                sResource = (clickedResource == sResource) ? null : clickedResource;
                Select(sResource);

                UnMarkEmptyFields();

                if (sResource != null)
                {
                    Rules.MarkPlacingRange(sResource, Player, Board);
                }

                // free field, if free field was selected (it could happen for a resource which is not alowed any more to be placed)
                if (sField != null && !sField.IsMarked)
                {
                    UnSelect(sField);
                    sField = null;
                }
            }

            UpdateState();
        }

        /// <summary>
        /// Order of the checks sets priority: Place, then Move, then Attack. sField is cleared
        /// whenever a piece of either side is picked, so only one of the three pairs can be
        /// complete.
        /// </summary>
        private void UpdateState()
        {
            if (sField != null && sResource != null)
            {
                ActivationMessage = "Place?";
                state = State.Place;
                IsReady = true;
            }
            else if (sField != null && sPiece != null)
            {
                ActivationMessage = "Move?";
                state = State.Move;
                IsReady = true;
            }
            else if (sPiece != null && opPiece != null && sPiece.CanAttack(opPiece, Board))
            {
                ActivationMessage = "Attack?";
                state = State.Attack;
                IsReady = true;
            }
            else
            {
                if (sPiece != null && sPiece.CanTurn)
                {
                    sPiece.Field.TurnPadVisible = true;
                }
                ActivationMessage = "";
                state = State.None;
                IsReady = false;
            }
            // The commands are rebuilt on every get, so raising these names makes the buttons
            // re-read their CanExecute from the new state.
            NotifyPropertyChanged("CommandCancel");
            NotifyPropertyChanged("CommandOk");
        }

        public Command CommandCancel
        {
            get
            {
                return new Command(x => Undo(), x => state != State.None);
            }
        }

        public Command CommandOk
        {
            get
            {
                return new Command(x => FinalizeMove(), x => state != State.None);
            }
        }

        public Command CommandDone
        {
            // Ending the turn is blocked during a fight and while the loser is still choosing.
            get { return new Command(x => ChangePlayerTurn(), x => (!IsWaitingForLoserToChoose && !IsFighting)); }
        }

        private void Undo()
        {
            if (IsWaitingForLoserToChoose || IsFighting)
                return;

            HideTurnPad();
            UnMarkAttackRange(sPiece, Board);
            UnSelectAll();
            UnMarkEmptyFields();
            UpdateState();
            Rules.MarkPiecesAndResources(Player, Board);
        }

        /// <summary>
        /// EndTurn runs before the swap so that selections and marks of the outgoing player are
        /// cleared. The goal-line check runs after it, for the player now on turn.
        /// </summary>
        public void ChangePlayerTurn()
        {
            EndTurn();
            var tmp = Player;
            Player = Opponent;
            Opponent = tmp;
            NotifyPropertyChanged("Player");
            NotifyPropertyChanged("Opponent");
            if (OnTurnChange != null)
            {
                OnTurnChange();
            }

            if (Rules.CheckWinningByReachingGoalLine(Player))
            {
                GameOver(Player);
            }
            else
            {
                StartTurn();
            }
        }

        private void GameOver(Player winner)
        {
            
            // Without a loaded window there is no dispatcher to show the message on, so no
            // game-over is shown and OnGameOver is not raised.
            if (!GameWindow.IsLoaded)
                return;

            // Deferred through the dispatcher so the message box and OnGameOver run after the
            // current click handling has finished.
            GameWindow.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MessageBox.Show("Game over! Player " + winner.Name + " wins!");
                    if (OnGameOver != null)
                        OnGameOver(); // should lead to a cleanup

                }));
        }

        public void StartGame(Player player, Player opponent, Action onTurnChange)
        {

            // With a null player the previous Player and Opponent are kept and only the turn
            // callback and the turn start are applied.
            if (player != null)
            {
                this.Player = player;
                this.Opponent = opponent;
                NotifyPropertyChanged("Player");
                NotifyPropertyChanged("Opponent");
            }

            OnTurnChange = onTurnChange;

            StartTurn();
        }


        public void StartTurn()
        {
            //  change piece abilities to move, attack and turn 
            RestoreCapabilities();
            Rules.MarkPiecesAndResources(Player, Board);
        }

        public void EndTurn()
        {
            HideTurnPad();
            UnSelectAll();
            UnMarkAll();
            UpdateState();
        }

        // refreshes all abilities
        private void RestoreCapabilities()
        {
            // Only the player on turn is refreshed; the opponent's flags are reset when their own
            // turn starts.
            foreach (Piece item in Player.Pieces)
            {
                item.CanMove = true;
                // Pieces without a direction can never turn.
                item.CanTurn = item.HasDirection;
                item.HasAttacked = false;
                item.JustPlaced = false;
            }
            Player.CanPlace = true;
        }

        private void UnSelectAll()
        {
            if (sField != null)
            { sField.IsSelected = false; sField = null; }

            if (sPiece != null)
            {
                sPiece.Field.IsSelected = false;
                sPiece = null;
            }

            if (sResource != null)
            { sResource.IsSelected = false; sResource = null; }

            if (opPiece != null)
            {
                opPiece.Field.IsSelected = false;
                opPiece = null;
            }

        }

        public void UnMarkAll()
        {
            foreach (Field item in Board.Children)
            {
                item.IsMarked = false;
            }

            UnMarkResources();
        }

        private void UnMarkResources()
        {
            foreach (Resource item in Player.Resources)
            {
                item.IsMarked = false;
            }
        }

        private void UnMarkEmptyFields()
        {
            foreach (Field item in Board.Children)
            {
                if (item.IsEmpty)
                    item.IsMarked = false;
            }
        }

        public void FinalizeMove()
        {
            switch (state)
            {
                case State.Place:
                    
                    // creating the piece
                    CreatePieceFromResource(sResource, sField, Player);

                    // effects during placement for fresh pieces
                    if (sResource.Name != "Trench") 
                    {
                        Rules.CannotFightWithFreshlyCreatedPiece(sField);
                        Rules.ApplyPlacementEffectForMissiles(sField, Player, Opponent, Board);
                    }

                    // no more than one piece/resource per turn
                    Rules.OnlyOnePlacementPerTurn(Player);

                    // no placement and no moving any piece
                    Rules.NoMovingOrTurningPiecesAfterPlacement(Player);
                    break;

                case State.Move:
                    // Captured before MoveTo, which clears the old field's content and reassigns
                    // sPiece.Field.
                    Field oldField = sPiece.Field;

                    sPiece.MoveTo(sField);
                    oldField.IsSelected = false;

                    Rules.PieceCanOnlyMoveOnce(sPiece);

                    Rules.NoPlacementAfterMovingPiece(sPiece, Player);

                    Rules.GeneralMovesForwardGetsMoney(sPiece, oldField, sField, Player);
                    break;
                
                case State.Attack:
                    // Set before the dice are given; it blocks Cancel and Done and keeps the
                    // automatic turn change below from running until the fight ends.
                    IsFighting = true;

                    // usage of selected items happens in method:
                    Rules.ComputeFullClosure(Player, Opponent, Board, sPiece, opPiece);

                    TotalOffensePoints = Rules.AddUpOffensePoints(Player);
                    TotalDefensePoints = Rules.AddUpDefensePoints(Opponent);

                    // only the pieces involved in the fight are markable
                    Player.Pieces.ForEach(x => x.CanMove = x.CanTurn = false );
                    Player.CanPlace = false;

                    // Reset before GiveDice so no roll from an earlier fight is carried over.
                    Player.DiceResult = 0;
                    Opponent.DiceResult = 0;
                    
                    Player.GiveDice(TotalOffensePoints);
                    Opponent.GiveDice(TotalDefensePoints);
                    break;

                default:
                    break;
            }

            // free all resources, fields and pieces for automatic marking
            UnSelectAll();
            UnMarkAll();
            UpdateState(); // "ok" and "cancel" buttons will be gone

            // end the game if the player has lost all Pieces and no reinforcement to re-enter any more
            Player winner = CheckDeadPlayerCondition();
            if (winner != null)
            {
               GameOver(winner);
               return;
            }
            
            // if no piece or resource can be used any more, the turn changes
            if (!IsFighting && Rules.MarkPiecesAndResources(Player, Board) == false)
            {
                ChangePlayerTurn();
            }
        }

        /// <summary>
        /// Returns true when FightResultExecution has settled the fight on its own. Otherwise only
        /// the attacker's fighting pieces stay marked and the next click is taken as the loser's
        /// choice.
        /// </summary>
        public bool ComputeFightResult(bool attackerWins)
        {
            bool done = Rules.FightResultExecution(Player, Opponent, attackerWins);

            if (done)
                CleanupAfterFight();
            else
            {
                UnSelectAll();
                UnMarkAll();
                Player.Pieces.ForEach(x => x.Field.IsMarked = x.IsFighting);
                IsFighting = false;
                IsWaitingForLoserToChoose = true;
            }
            return done;
        }

        public void TurnPiece(Piece piece)
        {
            // direction has changed, range of attack is different
            UnMarkAttackRange(piece, Board);

            // Turning: 0-n, 1-e, 2-s, 3-w
            piece.Direction = ((piece.Direction == 'n') ? 'e' : (piece.Direction == 'e') ? 's' : (piece.Direction == 's') ? 'w' : 'n');

            // no moving and no placement after turning, resourc markaibility must be recomputed
            Rules.NoPlacementAfterTurningPiece(piece, Player);

            // resources are unmarked in general, and so is the moving range
            UnMarkResources();
            UnMarkEmptyFields();

            // attack range has changed, a selected opponent piece may be out of it now
            Rules.MarkAttackRange(piece, Board);
            UpdateState();
        }

        /// <summary>
        /// Static; it changes only the resource, field and player passed in, not the Activator's
        /// selection.
        /// </summary>
        public static void CreatePieceFromResource(Resource resource, Field field, Player player)
        {
            // new Piece copy from resource name
            string name = resource.Content.ToString();

            // every resource acts like a field from which a piece is made for placement
            // that comes with a certain cost    
            player.Money -= resource.Cost;

            // the cost may be adjusted for a damaged mortar
            Rules.DamagedMortarCostAdjustment(resource, field, player);

            // some resources are limited and have to be decremented from their limit
            if (resource.IsLimited)
            {
                // Assumes a matching entry exists in LimitedResources; FirstOrDefault gives null
                // otherwise and the decrement would throw.
                Resource limitedResource = player.LimitedResources.FirstOrDefault(x => x.Name == resource.Name);
                limitedResource.Number -= 1;

                // after placing the last one, it should not display any more
                if (limitedResource.Number == 0)
                    resource.IsMarked = false;
            }

            // Trench was created, nothing more to do
            if (name.StartsWith("Tre"))
            {
                field.HasTrench = true;
                return;
            }

            // creating the new piece with its properties
            Piece piece = new Piece
            {
                Name = name.Substring(0, 3),
                Image = ImageDictionary.Instance[resource.Name],
                ResourceName = resource.Name,
                Owner = player,
                HasDirection = resource.HasDirection,
                MoveNeighbors = Piece.GetMoveNeighborDefinitions(name),
                RangeNeighbors = Piece.GetRangeNeighborDefinitions(name),
                Offense = Piece.GetOffensePoints(name),
                Defense = Piece.GetDefensePoints(name)
            };

            // assigning the piece to its field and vice versa
            piece.MoveTo(field);
            // MoveTo runs before the Add, so the piece is already on its field when it joins the
            // list.
            player.Pieces.Add(piece);

            if (piece.Name.StartsWith("Mor"))
                player.HasMortar = true;
            else if (piece.Name.StartsWith("Rif"))
                player.HasRifle = true;

            if (piece.HasDirection)
                piece.Direction = (player.StartingRow == 0) ? 's' : 'n'; // player on first row is ouside, pieces look south
        }

        /// <summary>
        /// Also reached when the loser has chosen. Both sides' fight flags are cleared, then the
        /// game-over check runs before the automatic turn change.
        /// </summary>
        private void CleanupAfterFight()
        {
            IsFighting = false;
            IsWaitingForLoserToChoose = false;
            Player.Pieces.ForEach(x => x.IsFighting = false);
            Opponent.Pieces.ForEach(x => x.IsFighting = false);
            // the fight panel swaps both dice lists at the next turn change; a die still shown in
            // one list cannot be shown in the other
            Player.Dice.Clear();
            Opponent.Dice.Clear();
            UnMarkAll();
            Player winner = CheckDeadPlayerCondition();
            if (winner != null) {
                GameOver(winner);
                return;
            }
            if (Rules.MarkPiecesAndResources(Player, Board) == false)
            {
                ChangePlayerTurn();
            }
        }
        
        /// <summary>
        /// The player on turn is checked first; if both have 0 lives, the opponent is reported as
        /// the winner.
        /// </summary>
        private Player CheckDeadPlayerCondition()
        {
            if (this.Player.Lives == 0)
            {
                return Opponent;
            }
                
            if (Opponent.Lives == 0)
            {
                return this.Player;
            }

            return null;
            
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName)); 
        }
    }
}// namespace
