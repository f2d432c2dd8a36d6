using System.ComponentModel;

namespace NewEC
{
	public class PieceInfo : INotifyPropertyChanged
	{
		#region Public properties
		string name;

		public string Name
		{
			get { return name; }
			set
			{
				name = value;
				NotifyPropertyChanged("Name");
			}
		}

		Piece piece;

		public Piece Piece
		{
			get { return piece; }
			set
			{
				piece = value;
				NotifyPropertyChanged("Piece");
			}
		}

		Dice dice;

		public Dice Dice
		{
			get { return dice; }
			set
			{
				dice = value;
				NotifyPropertyChanged("Dice");
			}
		}
		
		bool success;
		/// <summary>
		/// Set by the result of the dice roll
		/// </summary>
		public bool Success
		{
			get { return success; }
			set
			{
				success = value;
				// SuccessMessage has no notification of its own, so it is updated here; the
				// message is raised first, then Success.
				SuccessMessage = value ? "Success!" : "Fail!";
				NotifyPropertyChanged("SuccessMessage");
				NotifyPropertyChanged("Success");
			}
		}
		/// <summary>
		/// A textblock is bound to this property via its DataContext.
		/// The message is "Success!" or "Fail!" depending on the dice roll.
		/// </summary>
		public string SuccessMessage { get; set; }
		#endregion //Public properties

		#region Event
		/// <summary>
		/// Event for Property Changed event
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		#endregion

		#region Protected methods
		/// <summary>
		/// Notify the environment if a property of the current object has changed.
		/// </summary>
		/// <param name="propertyName">The provided name of the changed property in the current object.</param>
		protected void NotifyPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
		#endregion //Protected methods
	}
}
