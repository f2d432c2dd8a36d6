using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NewEC
{
    /// <summary>
    /// The rules of the game. Each method does what its name says; the Activator decides when.
    /// </summary>
    public static class Rules
    {
        private const int MoneyForGeneralStep = 10;
        private const int GrenadeOutcomeRequirement = 4;

        // the piece attacked in the current fight, kept for FightResultExecution
        private static Piece attackedPiece;

        #region marking

        /// <summary>
        /// Marks the player's pieces that can still act and the resources that can be placed now,
        /// unmarks the others; returns whether anything is marked.
        /// </summary>
        public static bool MarkPiecesAndResources(Player player, Board board)
        {
            bool anything = false;
            foreach (Piece piece in player.Pieces)
            {
                piece.Field.IsMarked = (piece.CanMove && piece.GetMovingRange(board).Count > 0)
                    || piece.CanTurn
                    || (CanAttackNow(piece) && piece.GetAttackRange(board).Count > 0);
                anything |= piece.Field.IsMarked;
            }
            foreach (Resource resource in player.Resources)
            {
                resource.IsMarked = CanBePlaced(resource, player, board);
                anything |= resource.IsMarked;
            }
            return anything;
        }

        public static void MarkPlacingRange(Resource resource, Player player, Board board)
        {
            if (CanBePlaced(resource, player, board))
                GetPlacingRange(resource, player, board).ForEach(x => x.IsMarked = true);
        }

        public static void MarkMovingRange(Piece piece, Board board)
        {
            if (piece.CanMove)
                piece.GetMovingRange(board).ForEach(x => x.IsMarked = true);
        }

        public static void MarkAttackRange(Piece piece, Board board)
        {
            if (CanAttackNow(piece))
                piece.GetAttackRange(board).ForEach(x => x.IsMarked = true);
        }

        private static bool CanAttackNow(Piece piece)
        {
            return !piece.HasAttacked && !piece.JustPlaced;
        }

        private static bool CanBePlaced(Resource resource, Player player, Board board)
        {
            return player.CanPlace
                && player.Money >= resource.Cost
                && (!resource.IsLimited || resource.Number > 0)
                && (resource.Name != "Grenade" || player.HasRifle)
                && (resource.Name != "Missile" || player.HasMortar)
                && GetPlacingRange(resource, player, board).Count > 0;
        }

        // every empty field next to one of the player's pieces; a trench not twice on one field
        private static List<Field> GetPlacingRange(Resource resource, Player player, Board board)
        {
            return player.Pieces
                .SelectMany(x => Piece.GetAdjacentFields(1).Select(p => board.GetField(x.Col + (int)p.X, x.Row + (int)p.Y)))
                .Where(x => x != null && x.IsEmpty && !(resource.Name == "Trench" && x.HasTrench))
                .Distinct()
                .ToList();
        }

        #endregion

        #region placing, moving, turning

        public static void CannotFightWithFreshlyCreatedPiece(Field field)
        {
            (field.Content as Piece).JustPlaced = true;
        }

        public static void OnlyOnePlacementPerTurn(Player player)
        {
            player.CanPlace = false;
        }

        public static void NoMovingOrTurningPiecesAfterPlacement(Player player)
        {
            player.Pieces.ForEach(x => x.CanMove = x.CanTurn = false);
        }

        public static void PieceCanOnlyMoveOnce(Piece piece)
        {
            piece.CanMove = false;
        }

        public static void NoPlacementAfterMovingPiece(Piece piece, Player player)
        {
            player.CanPlace = false;
        }

        // the piece may turn again
        public static void NoPlacementAfterTurningPiece(Piece piece, Player player)
        {
            piece.CanMove = false;
            player.CanPlace = false;
        }

        public static void GeneralMovesForwardGetsMoney(Piece piece, Field oldField, Field newField, Player player)
        {
            bool forward = (player.StartingRow == 0) ? newField.Row > oldField.Row : newField.Row < oldField.Row;
            if (piece == player.General && forward)
                player.Money += MoneyForGeneralStep;
        }

        // a mortar bought while a damaged one of the player is on the board costs half
        public static void DamagedMortarCostAdjustment(Resource resource, Field field, Player player)
        {
            if (resource.Name == "Mortar" && player.Pieces.Any(x => x.ResourceName == "Mortar" && x.IsDamaged))
                player.Money += resource.Cost / 2;
        }

        /// <summary>
        /// Grenade, Missile and Mustard Gas hit every piece in their range: each one rolls in the
        /// grenade dialog. Then the thrown piece leaves the board.
        /// </summary>
        public static void ApplyPlacementEffectForMissiles(Field field, Player player, Player opponent, Board board)
        {
            Piece missile = field.Content as Piece;
            if (!new[] { "Grenade", "Missile", "Mustard_Gas" }.Contains(missile.ResourceName))
                return;

            List<Piece> hit = missile.GetAttackRange(board, true).Select(x => x.Content as Piece).ToList();
            if (hit.Count > 0)
            {
                new GrenadeDialog
                {
                    Owner = Activator.Instance.GameWindow,
                    PlayerInfo = GetPlayerInfo(player, hit),
                    OpponentInfo = GetPlayerInfo(opponent, hit)
                }.ShowDialog();
            }

            field.Content = null;
            player.Pieces.Remove(missile);
        }

        private static PlayerInfo GetPlayerInfo(Player player, List<Piece> hit)
        {
            return new PlayerInfo
            {
                Name = player.Name,
                PieceList = new ObservableCollection<PieceInfo>(
                    from x in hit where x.Owner == player select new PieceInfo { Name = x.ResourceName, Piece = x })
            };
        }

        #endregion

        #region fight

        /// <summary>
        /// The two pieces fight; then every piece that can reach a fighting enemy joins, until
        /// nothing changes. The player's fighting pieces have attacked afterwards.
        /// </summary>
        public static void ComputeFullClosure(Player player, Player opponent, Board board, Piece attacker, Piece attacked)
        {
            attackedPiece = attacked;
            attacker.IsFighting = attacked.IsFighting = true;

            bool changed;
            do
            {
                changed = false;
                foreach (Piece piece in player.Pieces.Where(x => !x.IsFighting && CanAttackNow(x)))
                {
                    if (opponent.Pieces.Any(x => x.IsFighting && piece.CanAttack(x, board)))
                        changed = piece.IsFighting = true;
                }
                foreach (Piece piece in opponent.Pieces.Where(x => !x.IsFighting && !x.JustPlaced))
                {
                    if (player.Pieces.Any(x => x.IsFighting && piece.CanAttack(x, board)))
                        changed = piece.IsFighting = true;
                }
            } while (changed);

            player.Pieces.Where(x => x.IsFighting).ToList().ForEach(x => x.HasAttacked = true);
        }

        public static int AddUpOffensePoints(Player player)
        {
            return player.Pieces.Where(x => x.IsFighting).Sum(x => x.Offense);
        }

        // one more for each fighting piece on a trench
        public static int AddUpDefensePoints(Player player)
        {
            return player.Pieces.Where(x => x.IsFighting).Sum(x => x.Defense + (x.Field.HasTrench ? 1 : 0));
        }

        public static void CorrectDiceResultForDamagedPiece(Player attacker, Player defender)
        {
            foreach (Player player in new[] { attacker, defender })
            {
                if (player.Pieces.Any(x => x.IsFighting && x.IsDamaged))
                    player.DiceResult -= 1;
            }
        }

        /// <summary>
        /// Returns false when the defender wins against several attacking pieces: the attacker
        /// then chooses the piece it sacrifices.
        /// </summary>
        public static bool FightResultExecution(Player attacker, Player defender, bool attackerWins)
        {
            if (attackerWins)
            {
                RemoveOrDamage(attackedPiece);
                return true;
            }

            List<Piece> fighting = attacker.Pieces.Where(x => x.IsFighting).ToList();
            if (fighting.Count > 1)
                return false;

            RemoveOrDamage(fighting[0]);
            return true;
        }

        /// <summary>
        /// A General costs its owner a life and stays; any other piece is damaged the first time
        /// and taken off the board the second time.
        /// </summary>
        public static void RemoveOrDamage(Piece piece)
        {
            if (piece == piece.Owner.General)
            {
                piece.Owner.Lives -= 1;
            }
            else if (!piece.IsDamaged)
            {
                piece.IsDamaged = true;
            }
            else
            {
                piece.Field.Content = null;
                piece.Owner.Pieces.Remove(piece);
            }
        }

        #endregion

        public static bool CheckWinningByReachingGoalLine(Player player)
        {
            int goalLine = (player.StartingRow == 0) ? Board.NumberOfRows - 1 : 0;
            return player.General.Row == goalLine;
        }

        public static int GetGrenadeOutcomeRequirement()
        {
            return GrenadeOutcomeRequirement;
        }
    }
}
