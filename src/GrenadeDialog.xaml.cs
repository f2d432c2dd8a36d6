using System;
using System.Windows;
using System.ComponentModel;
using NewEC.Properties;

namespace NewEC
{
	/// <summary>
	/// Interaction logic for GrenadeDialog.xaml
	/// </summary>
	public partial class GrenadeDialog : Window, INotifyPropertyChanged
	{
		PlayerInfo playerInfo;
		PlayerInfo opponentInfo;

		#region Public properties
		public PlayerInfo PlayerInfo
		{
			get { return playerInfo; }
			set
			{
				playerInfo = value;
				NotifyPropertyChanged("PlayerInfo");
			}
		}
		public PlayerInfo OpponentInfo
		{
			get { return opponentInfo; }
			set
			{
				opponentInfo = value;
				NotifyPropertyChanged("OpponentInfo");
			}
		}
		#endregion //Public properties

		#region Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		public GrenadeDialog()
		{
			InitializeComponent();
			// The window binds to itself, so PlayerInfo and OpponentInfo must be set after
			// construction and the notifications will update the lists.
			DataContext = this;
			AddHandler(Dice.RollDiceCompletedEvent, new RoutedEventHandler((s, e) => OnRollDiceCompleted(e.OriginalSource, e)));
		}
		#endregion

		#region Event
		public event PropertyChangedEventHandler PropertyChanged;
		#endregion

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

		#region Private methods
		/// <summary>
		/// Removes or damages every listed piece whose roll failed and closes the dialog
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnClick(object sender, RoutedEventArgs e)
		{
			// Pieces whose roll never completed still have Success false, so they are also removed
			// or damaged.
			foreach (PieceInfo item in playerList.Items)
			{
				if (!item.Success) Rules.RemoveOrDamage(item.Piece);
			}
			foreach (PieceInfo item in opponentList.Items)
			{
				if (!item.Success) Rules.RemoveOrDamage(item.Piece);
			}
			Close();
		}
		/// <summary>
		/// Dice roll completed handler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnRollDiceCompleted(object sender, EventArgs e)
		{
			var dice = sender as Dice;
			// Rolling is disabled after the first result so that a piece cannot roll again.
			dice.CanRollDice = false;
			var pieceInfo = dice.DataContext as PieceInfo;
			if (pieceInfo != null)
			{
				// A roll counts as success when it is at least the required outcome, so equal to
				// the requirement passes.
				pieceInfo.Success = dice.Outcome >= Rules.GetGrenadeOutcomeRequirement();
			}
		}
		#endregion //Private methods
	}
}
