/*
 * Draws a die face from Outcome and two brushes, and on a left click picks a new outcome and tells
 * listeners further up the element tree. Changing any of the three dependency properties redraws
 * the face. The click handler sets Outcome before it raises RollDiceCompleted, so handlers already
 * read the new roll. CanRollDice blocks only the click, never the drawing.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace NewEC
{
	/// <summary>
	/// A die drawn as a rounded square with its pips. A left click rolls it while CanRollDice and
	/// raises the bubbling RollDiceCompleted event.
	/// </summary>
	public class Dice : FrameworkElement
	{
		#region Private Static Fields
		/// <summary>
		/// One generator is shared by every die.
		/// </summary>
		private static readonly Random random = new Random();

		/// <summary>
		/// Pip positions for each outcome, as cells 0 to 8 of a 3 by 3 grid, row by row.
		/// </summary>
		private static readonly int[][] pips =
		{
			new int[0], new[] { 4 }, new[] { 0, 8 }, new[] { 0, 4, 8 },
			new[] { 0, 2, 6, 8 }, new[] { 0, 2, 4, 6, 8 }, new[] { 0, 2, 3, 5, 6, 8 }
		};
		#endregion //Private Static Fields

		#region Public Static Fields
		public static readonly DependencyProperty DotBrushProperty;
		public static readonly DependencyProperty CubeBrushProperty;
		/// <summary>
		/// Outcome is used directly as an index into pips, so it must stay within 0 to 6; the
		/// default 0 draws a blank face.
		/// </summary>
		public static readonly DependencyProperty OutcomeProperty;
		public static readonly RoutedEvent RollDiceCompletedEvent;
		#endregion //Public Static Fields

		#region Static Constructor
		static Dice()
		{
			DotBrushProperty
				= DependencyProperty.Register(
							"DotBrush",
							typeof(Brush),
							typeof(Dice),
							new FrameworkPropertyMetadata(Brushes.Black, FrameworkPropertyMetadataOptions.AffectsRender)
				);

			CubeBrushProperty
				= DependencyProperty.Register(
							"CubeBrush",
							typeof(Brush),
							typeof(Dice),
							new FrameworkPropertyMetadata(Brushes.White, FrameworkPropertyMetadataOptions.AffectsRender)
				);

			OutcomeProperty
				= DependencyProperty.Register(
							"Outcome",
							typeof(int),
							typeof(Dice),
							new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsRender)
				);

			RollDiceCompletedEvent
				= EventManager.RegisterRoutedEvent(
							"RollDiceCompleted",
							RoutingStrategy.Bubble,
							typeof(RoutedEventHandler),
							typeof(Dice)
				);
		}
		#endregion //Static Constructor

		#region Public Properties
		public Brush DotBrush
		{
			get { return (Brush)GetValue(DotBrushProperty); }
			set { SetValue(DotBrushProperty, value); }
		}
		public Brush CubeBrush
		{
			get { return (Brush)GetValue(CubeBrushProperty); }
			set { SetValue(CubeBrushProperty, value); }
		}
		public int Outcome
		{
			get { return (int)GetValue(OutcomeProperty); }
			set { SetValue(OutcomeProperty, value); }
		}

		/// <summary>
		/// This is a plain property, so changing it neither redraws the die nor can be bound.
		/// </summary>
		public bool CanRollDice { get; set; } = true;
		#endregion

		#region Event
		public event RoutedEventHandler RollDiceCompleted
		{
			add { AddHandler(RollDiceCompletedEvent, value); }
			remove { RemoveHandler(RollDiceCompletedEvent, value); }
		}
		#endregion

		#region Protected methods
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);
			if (!CanRollDice)
				return;

			// The upper bound is exclusive, so a roll gives 1 to 6 and never the blank 0.
			Outcome = random.Next(1, 7);
			RaiseEvent(new RoutedEventArgs(RollDiceCompletedEvent));
		}

		protected override void OnRender(DrawingContext drawingContext)
		{
			double width = ActualWidth;
			double height = ActualHeight;
			// The corner radius is a sixth of each side.
			drawingContext.DrawRoundedRectangle(CubeBrush, new Pen(Brushes.Black, 1),
				new Rect(0, 0, width, height), width / 6, height / 6);

			foreach (int cell in pips[Outcome])
			{
				// Cells sit at quarter points of the face. For example, cell 5 is column 5 % 3 = 2
				// and row 5 / 3 = 1, which puts its center at (3/4 width, 2/4 height).
				var center = new Point((cell % 3 + 1) * width / 4, (cell / 3 + 1) * height / 4);
				// The pip radius is a tenth of the size, so pips a quarter apart never touch.
				drawingContext.DrawEllipse(DotBrush, null, center, width / 10, height / 10);
			}
		}
		#endregion //Protected methods
	}
}
