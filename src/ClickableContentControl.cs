using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace NewEC
{
	/// <summary>
	/// A field or resource the player can click. Only a marked control passes its click on to the
	/// Activator; the marks say what the rules allow at that moment.
	/// </summary>
	public class ClickableContentControl : ContentControl
	{
		#region Public Static Fields
		public static readonly DependencyProperty IsSelectedProperty;
		public static readonly DependencyProperty IsMarkedProperty;
		#endregion //Public Static Fields

		#region Static Constructor
		static ClickableContentControl()
		{
			IsSelectedProperty
				= DependencyProperty.Register(
							"IsSelected",
							typeof(bool),
							typeof(ClickableContentControl),
							null
				);

			IsMarkedProperty
				= DependencyProperty.Register(
							"IsMarked",
							typeof(bool),
							typeof(ClickableContentControl),
							null
				);

			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
				typeof(ClickableContentControl),
				new FrameworkPropertyMetadata(typeof(ClickableContentControl))
				);
		}
		#endregion //Static Constructor

		#region Public Properties
		public bool IsSelected
		{
			get { return (bool)GetValue(IsSelectedProperty); }
			set { SetValue(IsSelectedProperty, value); }
		}
		public bool IsMarked
		{
			get { return (bool)GetValue(IsMarkedProperty); }
			set { SetValue(IsMarkedProperty, value); }
		}
		#endregion

		#region Protected methods
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);
			if (IsMarked)
				Activator.Instance.UpdateSelection(this);
		}
		#endregion //Protected methods
	}
}
