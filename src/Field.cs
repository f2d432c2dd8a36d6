using System.Windows;
using System.Windows.Controls.Primitives;

namespace NewEC
{
	public class Field : ClickableContentControl
	{
		#region Public Static Fields
		/// <summary>
		/// Both properties are registered with null metadata, so they default to false.
		/// </summary>
		public static readonly DependencyProperty HasTrenchProperty;
		public static readonly DependencyProperty TurnPadVisibleProperty;
		#endregion //Public Static Fields

		#region Static Constructor
		static Field()
		{
			HasTrenchProperty
				= DependencyProperty.Register(
							"HasTrench",
							typeof(bool),
							typeof(Field),
							null
				);

			TurnPadVisibleProperty
				= DependencyProperty.Register(
							"TurnPadVisible",
							typeof(bool),
							typeof(Field),
							null
				);

			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
				typeof(Field),
				new FrameworkPropertyMetadata(typeof(Field))
				);
		}
		#endregion //Static Constructor

		public Field()
			: base()
		{
		}

		/// <summary>
		/// Col and Row are plain CLR properties, not dependency properties, so changing them later
		/// raises no notification.
		/// </summary>
		public Field(int col, int row)
			: base()
		{
			this.Col = col;
			this.Row = row;
		}

		#region Public Properties
		public bool HasTrench
		{
			get { return (bool)GetValue(HasTrenchProperty); }
			set { SetValue(HasTrenchProperty, value); }
		}
		public bool TurnPadVisible
		{
			get { return (bool)GetValue(TurnPadVisibleProperty); }
			set { SetValue(TurnPadVisibleProperty, value); }
		}

		/// <summary>
		/// Is this field Turnable?
		/// True: The unit on that field has an obligate turn, or
		/// the GRENADE special rule is played and the unit's rotation needs to be ckecked
		/// </summary>
		public bool IsTurnable { get; set; }

		public bool IsEmpty { get { return Content == null; } }

		/// <summary>
		/// Can place units here? Needed to reinforcements
		/// </summary>
		public bool CanPlace { get; set; }
		#endregion

		/// <summary>
		/// The turn pad of the template turns the piece on this field.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			var turnPad = GetTemplateChild("PART_TurnPad") as ButtonBase;
			if (turnPad != null)
				turnPad.Click += (s, e) => Activator.Instance.TurnPiece(Content as Piece);
		}

		#region Proxies
		public int Col { get; set; }
		public int Row { get; set; }
		#endregion
	}
}
