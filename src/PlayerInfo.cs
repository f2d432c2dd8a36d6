using System.Collections.ObjectModel;
using System.ComponentModel;

namespace NewEC
{
	public class PlayerInfo : INotifyPropertyChanged
	{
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

		ObservableCollection<PieceInfo> pieceList;

		/// <summary>
		/// Replacing the whole collection raises a notification; changes to items inside it are
		/// reported by ObservableCollection.
		/// </summary>
		public ObservableCollection<PieceInfo> PieceList
		{
			get { return pieceList; }
			set
			{
				pieceList = value;
				NotifyPropertyChanged("PieceList");
			}
		}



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
